/*
 * Adapts WaveTags to two interfaces of the wider program. File_WAV copies a fixed set of INFO
 * frames and format figures into a TagList and back, while PB_WAV exposes every known INFO frame
 * as a string property grouped by category. Each keeps one WaveTags per file, and its Load must
 * run first, because every later call goes through that object and its in-memory frame list. Edits
 * touch only that list until Update, Remove or Save calls SaveInfo, which rewrites the file and
 * reloads it.
 */
namespace Symefen.Media.WaveInfo
{
	/// <summary>
	/// Serves ITagIO for .wav files; the WAV field set by Load is shared by Update, Remove,
	/// TechnicalInfo and FramesInfo, so calling any of those first throws a NullReferenceException.
	/// </summary>
	public class File_WAV : ITagIO
	{
		protected WaveTags WAV;
		private string[] supportedExt = new string[] {".wav"};
		public string[] SupportedExt 
		{
			get
			{
				return supportedExt;
			}
		}

		/// <summary>
		/// Any frame missing from the file yields null for its TagList field, since GetFrameValue
		/// returns null when no frame matches.
		/// </summary>
		public void Load(TagList Tags)
		{
			WAV = new WaveTags(Tags.FileFullPath);
			WAV.LoadInfo();
			
			Tags.Artist = WAV.GetFrameValue(WaveTags.eFrames.Artist);
			Tags.Title = WAV.GetFrameValue(WaveTags.eFrames.Title);
			Tags.Comment = WAV.GetFrameValue(WaveTags.eFrames.Comment);

			// Year takes the whole creation-date string unparsed, so whatever text the file holds
			// passes through unchanged.
			Tags.Year = WAV.GetFrameValue(WaveTags.eFrames.CreationDate);

			Tags.Genre = WAV.GetFrameValue(WaveTags.eFrames.Genre);
			Tags.Rating = WAV.GetFrameValue(WaveTags.eFrames.Rating);

			// Duration is computed only for PCM data that has a data chunk, so other formats
			// report 0 ms and a Time of "0:00".
			Tags.Miliseconds = WAV.FormatInfo.Miliseconds;
			// Example: 185000 ms gives 185000 / 60000 = 3 minutes and 185000 / 1000 % 60 = 5
			// seconds, so "3:05"; minutes are not wrapped into hours.
			Tags.Time = string.Format("{0}:{1:00}", Tags.Miliseconds / 60000, Tags.Miliseconds / 1000 % 60);
			// Bitrate is in kilobits per second, for example 44100 Hz * 16 bit * 2 channels / 1000
			// = 1411.
			Tags.Bitrate = WAV.FormatInfo.Bitrate;
			Tags.BitResolution = WAV.FormatInfo.BitResolution;
			Tags.Channels = WAV.FormatInfo.Channels;
			Tags.SampleRate = WAV.FormatInfo.SampleRate;
		}

		/// <summary>
		/// Writes back only these six fields; other frames in the list stay as loaded, and a null
		/// field deletes its frame because SetFrameValue removes on null.
		/// </summary>
		public void Update(TagList Tags)
		{
			WAV.SetFrameValue(WaveTags.eFrames.Artist, Tags.Artist);
			WAV.SetFrameValue(WaveTags.eFrames.Title, Tags.Title);
			WAV.SetFrameValue(WaveTags.eFrames.Comment, Tags.Comment);
			WAV.SetFrameValue(WaveTags.eFrames.CreationDate, Tags.Year);
			WAV.SetFrameValue(WaveTags.eFrames.Genre, Tags.Genre);
			WAV.SetFrameValue(WaveTags.eFrames.Rating, Tags.Rating);
			
			// SaveInfo rewrites the file and reloads WAV, so afterwards the frame list is in ID
			// order.
			WAV.SaveInfo();
		}

		/// <summary>
		/// Clears every frame but still saves, so the file keeps a LIST chunk holding only its 12
		/// bytes of header and "INFO" instead of losing the chunk.
		/// </summary>
		public void Remove(TagList Tags)
		{
			WAV.InfoFrames.Clear();
			WAV.SaveInfo();
		}

		/// <summary>
		/// Reads format figures from WAV and Time from Tags, so Time must already be set, as Load
		/// does.
		/// </summary>
		public FrameList TechnicalInfo(TagList Tags)
		{
			FrameList L = new FrameList();
			WaveFormat fmt = WAV.FormatInfo;

			// Gives strings such as "16bit" and "44100Hz", with the unit joined to the number with
			// no space.
			L.Add("Resolution", fmt.BitResolution.ToString() + "bit");
			L.Add("Frequency", fmt.SampleRate.ToString() + "Hz");
			L.Add("Channels", fmt.Channels.ToString());
			L.Add("Time", Tags.Time);

			return L;
		}

		/// <summary>
		/// Lists frames in the current list order, which is file order after Load and ID order
		/// after a save; a frame whose ID is not in the table has the Name "-1".
		/// </summary>
		public FrameList FramesInfo(TagList Tags)
		{
			FrameList L = new FrameList();

			foreach(WaveInfoFrame frame in WAV.InfoFrames)
				L.Add(frame.Name, frame.Value, frame.ID);

			return L;
		}
	}

	/// <summary>
	/// Presents WaveTags to a property grid: each property reads or writes one INFO frame, Category
	/// groups it and Description shows its four-character ID. Load must run before any property is
	/// touched, and setters change memory only until Save.
	/// </summary>
	public class PB_WAV:ITagPropertyBag
	{
		/// <summary>
		/// Created by Load and null until then, so every property throws if read before Load.
		/// </summary>
		WaveTags WAV;

		public void Load(string FileName)
		{
			WAV = new WaveTags(FileName);
			WAV.LoadInfo();
		}

		/// <summary>
		/// Writes every frame in the list, including ones set through properties, then reloads the
		/// file.
		/// </summary>
		public void Save()
		{
			WAV.SaveInfo();
		}

		#region "General"

		/// <summary>
		/// Each property maps its eFrames member to the ID at the same index of
		/// WaveTags.InfoFramesID; Artist is index 1, "IART". The getter returns null when the file
		/// has no such frame.
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("IART")]
		public string Artist
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Artist);
			}
			// Setting null removes the frame; setting an empty string keeps a frame with an empty
			// value that saves as two NUL bytes.
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Artist, value);
			}
		}

		/// <summary>
		/// Comment is index 4, "ICMT", the same frame File_WAV reads into TagList.Comment.
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("ICMT")]
		public string Comment
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Comment);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Comment, value);
			}
		}

		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("ICOP")]
		public string Copyright
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Copyright);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Copyright, value);
			}
		}

		/// <summary>
		/// The same frame File_WAV loads into TagList.Year, so a saved change here shows there
		/// after its next Load.
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("ICRD")]
		public string CreationDate
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.CreationDate);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.CreationDate, value);
			}
		}

		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("IGNR")]
		public string Genre
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Genre);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Genre, value);
			}
		}

		/// <summary>
		/// Title is index 21, "INAM"; in a saved file it follows "IMUS" because frames are sorted
		/// by ID.
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("INAM")]
		public string Title
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Title);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Title, value);
			}
		}

		/// <summary>
		/// Rating is index 27, "IRTD", and holds free text; nothing here checks it as a number.
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("IRTD")]
		public string Rating
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Rating);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Rating, value);
			}
		}

		#endregion "General"

		#region "Misc"

		/// <summary>
		/// Misc properties follow the same pattern; their names match eFrames members, which
		/// FramesInfo also shows as frame names.
		/// </summary>
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IARL")]
		public string ArchivalLocation
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.ArchivalLocation);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.ArchivalLocation, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ICDS")]
		public string CostumeDesigner
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.CostumeDesigner);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.CostumeDesigner, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ICMS")]
		public string CommissionedBy
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.CommissionedBy);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.CommissionedBy, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ICNT")]
		public string Country
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Country);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Country, value);
			}
		}
		
		/// <summary>
		/// DigitizationDate, "IDIT", is stored as plain text like every other value; no date format
		/// is checked.
		/// </summary>
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IDIT")]
		public string DigitizationDate
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.DigitizationDate);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.DigitizationDate, value);
			}
		}


		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IDST")]
		public string Distributor
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Distributor);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Distributor, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IEDT")]
		public string Editor
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Editor);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Editor, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IENG")]
		public string Engineers
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Engineers);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Engineers, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IFRM")]
		public string AccountOfParts
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.AccountOfParts);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.AccountOfParts, value);
			}
		}


		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IKEY")]
		public string Keywords
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Keywords);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Keywords, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ILNG")]
		public string Language
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Language);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Language, value);
			}
		}

		/// <summary>
		/// Keeps the spelling of the enum member OrignalMedium, which is also the Name FramesInfo
		/// reports for "IMED".
		/// </summary>
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IMED")]
		public string OrignalMedium
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.OrignalMedium);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.OrignalMedium, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IMUS")]
		public string Composer
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Composer);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Composer, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IPDS")]
		public string ProductionDesigner
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.ProductionDesigner);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.ProductionDesigner, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IPRD")]
		public string Product
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Product);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Product, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IPRO")]
		public string Producer
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Producer);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Producer, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IPRT")]
		public string Part
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Part);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Part, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ISBJ")]
		public string Subject
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Subject);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Subject, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ISFT")]
		public string Software
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Software);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Software, value);
			}
		}

		/// <summary>
		/// SecondaryGenre is index 30, "ISGN", separate from Genre at index 15, "IGNR".
		/// </summary>
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ISGN")]
		public string SecondaryGenre
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.SecondaryGenre);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.SecondaryGenre, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ISRC")]
		public string SourceSupplier
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.SourceSupplier);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.SourceSupplier, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ISRF")]
		public string DigitizationSource
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.DigitizationSource);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.DigitizationSource, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ISTD")]
		public string ProductionStudio
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.ProductionStudio);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.ProductionStudio, value);
			}
		}

		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ISTR")]
		public string Starring
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Starring);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Starring, value);
			}
		}

		/// <summary>
		/// EncodedBy is index 36, "ITCH"; the ID and the property name differ, so look it up by
		/// enum member, not by ID.
		/// </summary>
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("ITCH")]
		public string EncodedBy
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.EncodedBy);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.EncodedBy, value);
			}
		}

		/// <summary>
		/// Url is stored as ASCII like every frame, so characters outside ASCII are written as '?'
		/// on save.
		/// </summary>
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IWEB")]
		public string Url
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Url);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Url, value);
			}
		}

		/// <summary>
		/// Writer is the last table entry, index 38, "IWRI".
		/// </summary>
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("IWRI")]
		public string Writer
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Writer);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Writer, value);
			}
		}

		#endregion "Misc"
		
		#region "Settings"

		/// <summary>
		/// Settings properties use the same get and set pattern; a value set here reaches the file
		/// only when Save runs.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IDIM")]
		public string Dimensions
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Dimensions);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Dimensions, value);
			}
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IDPI")]
		public string Resolution
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Resolution);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Resolution, value);
			}
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("ILGT")]
		public string Lightness
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Lightness);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Lightness, value);
			}
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IPLT")]
		public string Palette
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Palette);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Palette, value);
			}
		}

		/// <summary>
		/// Sharpness is index 31, "ISHP"; its getter, like the others, returns the first frame of
		/// that type if the file holds duplicates.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("ISHP")]
		public string Sharpness
		{
			get
			{
				return WAV.GetFrameValue(WaveTags.eFrames.Sharpness);
			}
			set
			{
				WAV.SetFrameValue(WaveTags.eFrames.Sharpness, value);
			}
		}

		#endregion "Settings"
	}
}
