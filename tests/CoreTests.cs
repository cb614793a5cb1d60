/*
 * Unit tests for TagList and FrameList, each on a fresh instance: zero defaults, the link between
 * eFields and int indexes, path joining, field order and read-only flags, change tracking, and the
 * positions FrameList.Add returns.
 */
using System;
using Symefen.Media;
using Xunit;

public class TagListTests
{
	[Fact]
	public void NumericPropertiesReadAnUnsetFieldAsZero()
	{
		// A new list has set no field, so each numeric property reads 0 and Modified reads
		// DateTime.MinValue.
		TagList tags = new TagList();
		Assert.Equal(0, tags.GenreID);
		Assert.Equal(0, tags.Bitrate);
		Assert.Equal(0L, tags.FileSize);
		Assert.Equal(0L, tags.Miliseconds);
		Assert.Equal(DateTime.MinValue, tags.Modified);
	}

	[Fact]
	public void IntIndexerReachesTheSameFieldAsEFields()
	{
		TagList tags = new TagList();
		// Same checks identity, so tags[3] is the very field object of eFields.title, not a copy
		// with equal values.
		Assert.Same(tags[eFields.title], tags[3]);
		tags[(int)eFields.artist].Data = "A";
		Assert.Equal("A", tags.Artist);
	}

	[Fact]
	public void FilePathEndsInBackslashAndFileFullPathJoinsPathAndName()
	{
		TagList tags = new TagList();
		tags.FileName = "song.wav";
		// With no FilePath, FileFullPath is the name alone; once C:\Music is given, the stored
		// path gains the trailing backslash the join relies on.
		Assert.Equal("song.wav", tags.FileFullPath);
		tags.FilePath = @"C:\Music";
		Assert.Equal(@"C:\Music\", tags.FilePath);
		tags.FilePath = null;
		Assert.Equal(@"C:\Music\song.wav", tags.FileFullPath);
	}

	[Fact]
	public void FieldsFollowEFieldsOrderWithTheirNameIndexAndReadOnlyFlag()
	{
		eFields[] readOnly = { eFields.id, eFields.file_path, eFields.volume_label, eFields.file_size, eFields.time,
			eFields.bitrate, eFields.file_type, eFields.bit_resolution, eFields.sample_rate, eFields.channels, eFields.miliseconds };
		TagList tags = new TagList();
		Assert.Equal(Enum.GetValues<eFields>().Length, tags.Fields.Count);
		for (int i = 0; i < tags.Fields.Count; i++)
		{
			// Position i must hold the field for eFields value i, so list order, each Index and
			// each Name all follow the enum.
			TagField field = (TagField)tags.Fields.GetByIndex(i);
			Assert.Equal(i, field.Index);
			Assert.Equal(((eFields)i).ToString(), field.Name);
			Assert.Equal(Array.IndexOf(readOnly, (eFields)i) >= 0, field.ReadOnlyForUser);
		}
	}

	[Fact]
	public void DataMarksTheFieldChangedAndReadsDBNullAsNull()
	{
		TagList tags = new TagList();
		TagField comment = tags[eFields.comment];
		Assert.False(comment.Changed);
		// DBNull counts as a write and sets Changed, yet Data and the Comment property both read
		// it back as null.
		comment.Data = DBNull.Value;
		Assert.True(comment.Changed);
		Assert.Null(comment.Data);
		Assert.Null(tags.Comment);
	}
}

public class FrameListTests
{
	[Fact]
	public void AddOverloadsReturnPositionsAndTheTwoArgumentOneAnEmptyType()
	{
		FrameList list = new FrameList();
		FrameInfo info = new FrameInfo("c", "3", "x");
		Assert.Equal(0, list.Add("a", "1", "t"));
		Assert.Equal(1, list.Add("b", "2"));
		Assert.Equal(2, list.Add(info));
		Assert.Equal("", list[1].Type);
		Assert.Equal("b", list[1].Name);
		Assert.Same(info, list[2]);
	}
}
