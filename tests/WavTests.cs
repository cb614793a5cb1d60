/*
 * Tests of the WAV tag engine, its property bag, WaveTags and FileUtil, run on temporary files
 * from Wav.Write. Engine tests load into a fresh TagList whose FileName holds the full path,
 * change or remove tags, then reload with a new engine and check the tags, the unchanged audio in
 * the data chunk and the chunk layout read by Wav.Chunks.
 */
using System;
using System.IO;
using System.Linq;
using Symefen.Media;
using Symefen.Media.WaveInfo;
using Xunit;

public class FileWavTests
{
	static TagList Load(File_WAV engine, string path)
	{
		TagList tags = new TagList();
		tags.FileName = path;
		engine.Load(tags);
		return tags;
	}

	[Fact]
	public void LoadReadsTheInfoListAndFormat()
	{
		// 3 * 176400 bytes is three seconds at the 176400 bytes a second Wav.Audio describes,
		// giving 3000 ms and time 0:03; the bitrate is 176400 * 8 / 1000 = 1411.2 kbit/s, read as
		// 1411.
		string path = Wav.Write(Wav.Audio(3 * 176400), "IART", "Artist", "ICMT", "Note", "ICRD", "2004",
			"IGNR", "Jazz", "INAM", "Song", "IRTD", "4");
		File_WAV engine = new File_WAV();
		TagList tags = Load(engine, path);

		Assert.Equal(new[] { "Artist", "Song", "Note", "2004", "Jazz", "4" },
			new[] { tags.Artist, tags.Title, tags.Comment, tags.Year, tags.Genre, tags.Rating });
		Assert.Equal(3000L, tags.Miliseconds);
		Assert.Equal(1411, tags.Bitrate);
		Assert.Equal(16, tags.BitResolution);
		Assert.Equal(2, tags.Channels);
		Assert.Equal(44100, tags.SampleRate);
		Assert.Equal("0:03", tags.Time);

		FrameInfo title = engine.FramesInfo(tags).Cast<FrameInfo>().Single(f => f.Type == "INAM");
		Assert.Equal(("Title", "Song"), (title.Name, title.Value));
		Assert.Equal(new[] { "Resolution=16bit", "Frequency=44100Hz", "Channels=2", "Time=0:03" },
			engine.TechnicalInfo(tags).Cast<FrameInfo>().Select(f => f.Name + "=" + f.Value));
	}

	[Fact]
	public void UpdateChangesRemovesAndAddsTagsAndKeepsTheAudio()
	{
		// An odd length of 1001 makes the data chunk take a pad byte, so the size check counts
		// 1002 bytes for it.
		byte[] audio = Wav.Audio(1001);
		string path = Wav.Write(audio, "IART", "Old", "ICMT", "Note", "INAM", "Song");
		File_WAV engine = new File_WAV();
		TagList tags = Load(engine, path);
		tags.Artist = "New artist";
		// Null clears the title, so the reloaded file has no INAM entry while the untouched ICMT
		// stays.
		tags.Title = null;
		tags.Genre = "Rock";
		engine.Update(tags);

		tags = Load(new File_WAV(), path);
		Assert.Equal(new[] { "New artist", null, "Note", "Rock" }, new[] { tags.Artist, tags.Title, tags.Comment, tags.Genre });
		Assert.Equal(audio, Wav.Data(path));
		// header, fmt, LIST with IART "New artist\0\0", ICMT "Note\0\0", IGNR "Rock\0\0", data with its pad byte
		Assert.Equal(12 + 24 + 12 + 20 + 14 + 14 + 8 + 1002, new FileInfo(path).Length);
		Assert.Equal(new[] { "fmt ", "LIST", "data" }, Wav.Chunks(path).Select(c => c.Id));
	}

	[Fact]
	public void RemoveLeavesNoTags()
	{
		string path = Wav.Write(Wav.Audio(100), "IART", "Artist", "INAM", "Song");
		File_WAV engine = new File_WAV();
		engine.Remove(Load(engine, path));

		TagList tags = Load(engine, path);
		Assert.Null(tags.Artist);
		Assert.Null(tags.Title);
		Assert.Empty(engine.FramesInfo(tags));
		Assert.Equal(Wav.Audio(100), Wav.Data(path));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TwoUpdatesThroughOneLoadKeepBothAndEndAtTheLastChunk(bool infoBeforeData)
	{
		// Passing null gives a file with no LIST chunk at all; the other case puts an INFO list
		// holding INAM before the data chunk.
		string path = Wav.Write(Wav.Audio(1000), infoBeforeData ? new[] { "INAM", "Song" } : null);
		// Length is taken before any update, so the offset check below can show the appended LIST
		// starts exactly at the old end of the file.
		long length = new FileInfo(path).Length;
		File_WAV engine = new File_WAV();
		TagList tags = Load(engine, path);
		tags.Artist = "Artist";
		// Both updates use the same engine and TagList with no reload between them, so the second
		// must find the chunk the first wrote, even as the longer comment grows it.
		engine.Update(tags);
		tags.Comment = "A much longer comment than before";
		engine.Update(tags);

		TagList again = Load(new File_WAV(), path);
		Assert.Equal("Artist", again.Artist);
		Assert.Equal("A much longer comment than before", again.Comment);
		var chunks = Wav.Chunks(path);
		Assert.Equal(infoBeforeData ? new[] { "fmt ", "LIST", "data" } : new[] { "fmt ", "data", "LIST" }, chunks.Select(c => c.Id));
		// without an INFO list, the first save appends one at the end of the file
		if (!infoBeforeData)
			Assert.Equal(length, chunks.Last().Offset);
		Assert.Equal(Wav.Audio(1000), Wav.Data(path));
		// the RIFF size covers the whole file
		Assert.Equal(new FileInfo(path).Length - 8, BitConverter.ToInt32(File.ReadAllBytes(path), 4));
	}
}

public class PropertyBagTests
{
	[Fact]
	public void SavedMiscPropertyIsReadBackByANewBag()
	{
		string path = Wav.Write(Wav.Audio(10), "IART", "Artist");
		PB_WAV bag = new PB_WAV();
		bag.Load(path);
		bag.Composer = "Composer";
		bag.Save();

		PB_WAV again = new PB_WAV();
		again.Load(path);
		Assert.Equal("Composer", again.Composer);
		Assert.Equal("Artist", again.Artist);
	}
}

public class WaveTagsTests
{
	[Fact]
	public void LoadInfoRejectsAFileThatIsNotRiffWaveOrHasNoFormat()
	{
		string text = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
		File.WriteAllText(text, "RIFF\0\0\0\0AVI LIST");
		// The file starts with RIFF but its form type at offset 8 is AVI rather than WAVE, so
		// LoadInfo throws.
		Exception ex = Assert.ThrowsAny<Exception>(() => new WaveTags(text).LoadInfo());
		Assert.Contains("is not valid WAVE file", ex.Message);

		string noFormat = Wav.Write(Wav.Audio(10), null);
		byte[] bytes = File.ReadAllBytes(noFormat);
		// Offset 12 is the id of the first chunk, which Wav.Write makes "fmt "; changing one
		// letter leaves the file with no format chunk.
		bytes[12] = (byte)'x';
		File.WriteAllBytes(noFormat, bytes);
		ex = Assert.ThrowsAny<Exception>(() => new WaveTags(noFormat).LoadInfo());
		Assert.Contains("'fmt '", ex.Message);
	}
}

public class FileUtilTests
{
	[Fact]
	public void ConvertsLittleAndBigEndianBothWays()
	{
		byte[] buffer = new byte[4];
		// 0x12345678 little-endian is 78 56 34 12; the two bytes at offset 2, 34 12, read back as
		// 0x1234.
		FileUtil.Int32ToBytesLE(0x12345678, buffer, 0);
		Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, buffer);
		Assert.Equal(0x12345678, FileUtil.BytesLE_ToInt32(buffer, 0));
		Assert.Equal(0x1234, FileUtil.BytesLE_ToInt16(buffer, 2));

		FileUtil.Int32ToBytesBE(-2, buffer, 0);
		Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE }, buffer);
		Assert.Equal(-2, FileUtil.BytesBE_ToInt32(buffer, 0));
		Assert.Equal((short)-2, FileUtil.BytesBE_ToInt16(buffer, 2));
	}

	[Fact]
	public void TrimZerosCutsAtTheFirstZero()
	{
		// Everything from the first zero on is dropped, a string of only zeros gives an empty
		// string, and null passes through as null.
		Assert.Equal("abc", FileUtil.TrimZeros("abc\0\0"));
		Assert.Equal("abc", FileUtil.TrimZeros("abc"));
		Assert.Equal("", FileUtil.TrimZeros("\0\0"));
		Assert.Null(FileUtil.TrimZeros(null));
	}
}
