/*
 * Reads and rewrites the metadata of a RIFF/WAVE file. LoadInfo checks the 12-byte header, lists
 * every chunk with its offset, decodes the fmt chunk into a WaveFormat and parses the first
 * LIST/INFO chunk into WaveInfoFrame objects. SaveInfo serializes those frames into a new
 * LIST/INFO chunk and writes it over the old one, keeping any bytes that followed, or at the end
 * of the file. It then fixes the RIFF size and calls LoadInfo again. The stream is opened and
 * closed within each of these calls, and SaveInfo relies on the offsets LoadInfo recorded.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;

namespace Symefen.Media.WaveInfo
{
	public class WaveTags
	{
		/// <summary>
		/// Open only during LoadInfo or SaveInfo; the private helpers read through it and must run
		/// inside those calls.
		/// </summary>
		FileStream				stream;
		ArrayList				chunks;

		WaveFormat				waveFormat;
		RIFF_Chunk				infoChunk;
		public ArrayList		InfoFrames;
		private string          fileName;

		/// <summary>
		/// Bytes after the end of the INFO chunk; 0 when that chunk ends the file or before one is
		/// found, which selects the truncate-and-write path in SaveInfo.
		/// </summary>
		private long			bytesAfterInfoChunk = 0;

		/// <summary>
		/// Index i holds the ID for eFrames value i; WaveInfoFrame converts in both directions by
		/// that index, so this table and the enum must keep the same order and length.
		/// </summary>
		public static string[] InfoFramesID =
			{
				"IARL",	// 0
				"IART",	// 1
				"ICDS",	// 2
				"ICMS",	// 3
				"ICMT",	// 4
				"ICNT",	// 5
				"ICOP",	// 6
				"ICRD",	// 7
				"IDIM",	// 8
				"IDIT",	// 9
				"IDPI",
				"IDST",
				"IEDT",
				"IENG",
				"IFRM",
				"IGNR",
				"IKEY",
				"ILGT",
				"ILNG",
				"IMED",
				"IMUS",
				"INAM",
				"IPDS",
				"IPLT",
				"IPRD",
				"IPRO",
				"IPRT",
				"IRTD",
				"ISBJ",
				"ISFT",
				"ISGN",
				"ISHP",
				"ISRC",
				"ISRF",
				"ISTD",
				"ISTR",
				"ITCH",
				"IWEB",
				"IWRI"	// 38
			};

		public enum eFrames
		{
			ArchivalLocation,
			Artist,
			CostumeDesigner,
			CommissionedBy,
			Comment,			// 4
			Country,
			Copyright,
			CreationDate,
			Dimensions,
			DigitizationDate,
			Resolution,
			Distributor,
			Editor,
			Engineers,
			AccountOfParts,
			Genre,
			Keywords,
			Lightness,
			Language,
			OrignalMedium,
			Composer,			// 20
			Title,				// 21
			ProductionDesigner,	
			Palette,
			Product,
			Producer,
			Part,
			Rating,				// 27
			Subject,
			Software,
			SecondaryGenre,		// 30
			Sharpness,
			SourceSupplier,
			DigitizationSource,
			ProductionStudio,
			Starring,
			EncodedBy,			// 36
			Url,
			Writer				// 38
		}

		public WaveTags(string FileName)
		{
			fileName = FileName;
			InfoFrames = new ArrayList();
		}

		/// <summary>
		/// Only bytes 0-3 and 8-11 of the header are checked, and the RIFF size in bytes 4-7 is
		/// ignored. GetChunks must run first because the other two search its list.
		/// </summary>
		public void LoadInfo()
		{
			byte[] buf = new byte[12];

			try
			{
				stream = new FileStream(
					fileName,
					FileMode.Open,
					FileAccess.Read,
					FileShare.Read);

				stream.Seek(0, SeekOrigin.Begin);
				stream.Read(buf, 0, 12);
			}
			catch(Exception ex)
			{
				throw ex;
			}

			if (Encoding.ASCII.GetString(buf, 0,4) == "RIFF" &&
				Encoding.ASCII.GetString(buf, 8,4) == "WAVE")
			{
				try
				{
					GetChunks();
					GetWaveFormat();	// fmt
					GetWaveInfo();		// LIST/INFO
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally
				{
					stream.Close();
				}
			}
			else
			{
				stream.Close();
				throw new Exception(String.Format("File {0} is not valid WAVE file", fileName));
			}
		}

		public void SaveInfo()
		{
			byte[]	data = null;
			int		size = 12;

			try
			{
				// Sorting uses WaveInfoFrame.CompareTo, so frames are written in ID order.
				// Example: one "INAM" frame holding "Song" has size 8 + 4 + 2 = 14, giving a total
				// of 26 and a stored chunk size of 18.
				InfoFrames.Sort();
				
				foreach(WaveInfoFrame frame in InfoFrames)
					size += frame.Size;

				data = new byte[size];

				// "LIST"
				Array.Copy(Encoding.ASCII.GetBytes("LIST"), data, 4);
				// Chunk Size
				FileUtil.Int32ToBytesLE(size - RIFF_Chunk.HEADER_SIZE, data, 4);
				// "INFO"
				Array.Copy(Encoding.ASCII.GetBytes("INFO"), 0, data, RIFF_Chunk.HEADER_SIZE, 4);

				byte[] frameBuf;
				int bufferPos = 12;

				foreach(WaveInfoFrame frame in InfoFrames)
				{
					frameBuf = frame.ToByteArray();
					Array.Copy(frameBuf, 0, data, bufferPos, frameBuf.Length);
					bufferPos += frameBuf.Length;
				}
			}
			catch(Exception ex)
			{
				throw new Exception("Prepare buffer for save failed!\n" + ex.Message);
			}
			
			try
			{
				// With no tail to keep, the file is cut at the old INFO offset, or extended from
				// its end when no INFO exists, and the new chunk is written there.
				if (bytesAfterInfoChunk == 0)
				{
					// Append INFO chunk 
					// at the end of file
					stream = new FileStream(
						fileName, 
						FileMode.Open, 
						FileAccess.Write, 
						FileShare.Read);

					long writePointer = stream.Length;

					if (infoChunk != null)
						writePointer = infoChunk.Offset;

					// resize stream
					stream.SetLength(writePointer + data.Length);

					stream.Seek(writePointer, SeekOrigin.Begin);
					stream.Write(data, 0, data.Length);
				}
				else
				{
					stream = new FileStream(
						fileName, 
						FileMode.Open, 
						FileAccess.ReadWrite, 
						FileShare.Read);

					// The tail is read before SetLength, because shrinking the file would discard
					// it. Example: a 1000-byte file with INFO at 500 of size 100 has a 392-byte
					// tail; with 60 new bytes the length becomes 1000 - 108 + 60 = 952, which is
					// 500 + 60 + 392.
					stream.Seek(-bytesAfterInfoChunk, SeekOrigin.End);
					byte[]	postBuf = new byte[bytesAfterInfoChunk];

					// read all data that follows
					// the original INFO list
					stream.Read(postBuf, 0, (int)bytesAfterInfoChunk);

					// resize stream 
					stream.SetLength(
						stream.Length - (infoChunk.Size + RIFF_Chunk.HEADER_SIZE) + 
						data.Length);

					stream.Seek(infoChunk.Offset, SeekOrigin.Begin);

					stream.Write(data, 0, data.Length);
					stream.Write(postBuf, 0, (int)bytesAfterInfoChunk);
				}

				// RIFF size: the whole file less "RIFF" and this field
				byte[] riffSize = new byte[4];
				FileUtil.Int32ToBytesLE((int)(stream.Length - RIFF_Chunk.HEADER_SIZE), riffSize, 0);
				stream.Seek(4, SeekOrigin.Begin);
				stream.Write(riffSize, 0, 4);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				stream.Close();
			}

			// read the new layout, so that a next save starts from the file as it now stands
			LoadInfo();
		}

		/// <summary>
		/// Returns the value of the first frame of that type, or null when none matches, which
		/// callers pass on as an absent tag.
		/// </summary>
		public string GetFrameValue(eFrames type)
		{			
			foreach(WaveInfoFrame frame in InfoFrames)
			{
				if (frame.Type == type)
					return frame.Value;
			}

			return null;
		}

		/// <summary>
		/// Changes or removes the first matching frame and returns at once, so the list is not
		/// enumerated again after Remove changes it. With no match, a non-null value is appended
		/// and null does nothing.
		/// </summary>
		public void SetFrameValue(eFrames Type, string Value)
		{
			foreach(WaveInfoFrame frame in InfoFrames)
			{
				if (frame.Type == Type)
				{
					if (Value != null)
						frame.Value = Value;
					else
						InfoFrames.Remove(frame);

					return;
				}
			}

			if (Value != null)
				InfoFrames.Add(new WaveInfoFrame(Value, Type));
		}

		public string FileName
		{
			get
			{
				return fileName;
			}
		}

		public WaveFormat FormatInfo
		{
			get
			{
				return waveFormat;
			}
		}

		public WaveInfoFrame GetFrameByType(eFrames type)
		{
			foreach(WaveInfoFrame frame in InfoFrames)
			{
				if (frame.Type == type)
					return frame;
			}

			return null;
		}

		#region private methods
		/// <summary>
		/// Walks chunk headers from offset 12, stepping by 8 plus the declared size. Example: fmt
		/// at 12 with size 16 puts the next header at 36.
		/// </summary>
		private void GetChunks()
		{
			byte[] buf = new byte[RIFF_Chunk.HEADER_SIZE];

			chunks = new ArrayList();
			RIFF_Chunk	ck = null;

			long	offset = 12;

			while(offset < stream.Length)
			{
				stream.Seek(offset, SeekOrigin.Begin);
				stream.Read(buf, 0, RIFF_Chunk.HEADER_SIZE);

				// Zero bytes between chunks, such as a pad after an odd-sized chunk, are skipped
				// one at a time, and reaching the end of the file ends the walk.
				while(buf[0] == 0x00)
				{
					offset += 1;
					stream.Seek(offset, SeekOrigin.Begin);

					if (offset == stream.Length)
						return;

					stream.Read(buf, 0, RIFF_Chunk.HEADER_SIZE);
				}
				
				ck = new RIFF_Chunk(buf, offset);
				chunks.Add(ck);
				
				offset += ck.Size + RIFF_Chunk.HEADER_SIZE;
			}
		}

		RIFF_Chunk FindChunk(string ChunkID)
		{
			foreach(RIFF_Chunk chunk in chunks)
			{
				if (chunk.ID == ChunkID)
					return chunk;
			}

			return null;
		}

		/// <summary>
		/// Reads the little-endian fmt fields; only PCM (format tag 1) reads bits per sample and a
		/// duration, so other formats keep 8 bits and 0 ms.
		/// </summary>
		private void GetWaveFormat()
		{
			RIFF_Chunk ck = FindChunk("fmt ");

			if (ck == null)
				throw new Exception("chunk 'fmt ' not found");

			byte[] buffer = ck.GetData(stream);

			short wFormatTag = FileUtil.BytesLE_ToInt16(buffer, 0);
			short nChannels = FileUtil.BytesLE_ToInt16(buffer, 2);
			int nSamplesPerSec = FileUtil.BytesLE_ToInt32(buffer, 4);
			int nAvgBytesPerSec = FileUtil.BytesLE_ToInt32(buffer, 8);
			short nBlockAlign = FileUtil.BytesLE_ToInt16(buffer, 12);

			short wBitsPerSample = 8;
			long time = 0;

			// For PCM file format chunk size = 16 bytes
			if (wFormatTag == 1)	// PCM
			{
				wBitsPerSample = FileUtil.BytesLE_ToInt16(buffer, 14);

				ck = FindChunk("data");

				// Example: a data size of 1764000 with 16 bits, 2 channels and 44100 Hz gives 2 *
				// 2 * 44100 = 176400 bytes a second and 1000 * 1764000 / 176400 = 10000 ms.
				if (ck != null)
					time = 1000 * ck.Size / (wBitsPerSample / 8 * nChannels * nSamplesPerSec);
			}

			waveFormat = new WaveFormat(
				wBitsPerSample,
				nChannels,
				time,
				nSamplesPerSec);
		}

		/// <summary>
		/// Takes the first LIST chunk whose data starts with "INFO" and parses it as repeated ID,
		/// little-endian length and value, skipping zero bytes between entries. Without such a
		/// chunk the frame list stays as it was.
		/// </summary>
		private void GetWaveInfo()
		{
			int index;
			RIFF_Chunk	chunk = null;
			infoChunk = null;

			byte[] buffer = new byte[4];

			for(index = 0; index < chunks.Count; index ++)
			{
				chunk = (RIFF_Chunk) chunks[index];

				if (chunk.ID == "LIST")
				{
					stream.Seek(chunk.Offset + RIFF_Chunk.HEADER_SIZE, SeekOrigin.Begin);
					stream.Read(buffer, 0, 4);

					if (Encoding.ASCII.GetString(buffer, 0, 4) == "INFO")
					{
						infoChunk = chunk;
						// Example: a 2000-byte file with a LIST at 44 of size 120 leaves 2000 - 44
						// - 8 - 120 = 1828 bytes after it.
						bytesAfterInfoChunk = stream.Length - chunk.Offset - RIFF_Chunk.HEADER_SIZE - chunk.Size;

						break;
					}
				}
			}

			if (infoChunk == null)
				return;

			buffer = infoChunk.GetData(stream);
			InfoFrames.Clear();

			int				valueLen = 0;
			string			frameID = "";
			string			frameValue = "";

			// start from 4 byte, contains "INFO" string
			index = 4;

			while(index < buffer.Length)
			{
				if (buffer[index] == 0x00)
				{
					index ++;
					
					if (index == buffer.Length)
						return;

					continue;
				}

				frameID = Encoding.ASCII.GetString(buffer, index, 4);
				index += 4;

				valueLen = FileUtil.BytesLE_ToInt32(buffer, index);
				index += 4;

				// Each value is cut at its first NUL, which drops the padding SaveInfo adds.
				frameValue = Encoding.ASCII.GetString(buffer, index,  valueLen);
				InfoFrames.Add(new WaveInfoFrame(FileUtil.TrimZeros(frameValue), frameID));
				
				index += valueLen;
			}
		}

		#endregion
	}

	/// <summary>
	/// One INFO entry; setting Value recomputes the padding and Size, so both always match the
	/// current text.
	/// </summary>
	public class WaveInfoFrame: IComparable
	{
		string          frameValue;
		WaveTags.eFrames frameType;
		string          frameID;
		int				size;
		string			padding;

		/// <summary>
		/// Used by the parser, which has only the four-character ID; the type is found from that
		/// ID's table index.
		/// </summary>
		internal WaveInfoFrame(string FrameValue, string ID)
		{
			Value = FrameValue;
			frameID = ID;
			// an ID that is not in the table matches no eFrames
			frameType = (WaveTags.eFrames)(-1);

			for(int i = 0; i < WaveTags.InfoFramesID.Length; i ++)
			{
				if (ID == WaveTags.InfoFramesID[i])
				{
					frameType = (WaveTags.eFrames)i;
					return;
				}
			}
		}

		/// <summary>
		/// Used for new frames: the ID comes from the table entry at the enum's value.
		/// </summary>
		public WaveInfoFrame(string FrameValue, WaveTags.eFrames FrameType)
		{
			Value = FrameValue;
			frameType = FrameType;

			for(int i = 0; i < WaveTags.InfoFramesID.Length; i ++)
			{
				if (FrameType == (WaveTags.eFrames)i)
				{
					frameID = WaveTags.InfoFramesID[i];
					return;
				}
			}
		}

		/// <summary>
		/// Lays out 8 header bytes, then the value and its padding. The stored length counts the
		/// padding, so "Song" gets a length of 6 and 14 bytes in all.
		/// </summary>
		internal byte[] ToByteArray()
		{
			int len = Value.Length + padding.Length;

			byte[] data = new byte[RIFF_Chunk.HEADER_SIZE + len];

			// sub-frame ID
			Array.Copy(Encoding.ASCII.GetBytes(frameID), data, 4);
			// Data length
			FileUtil.Int32ToBytesLE(len, data, 4);
			// value
			Array.Copy(Encoding.ASCII.GetBytes(Value + padding), 0, data, RIFF_Chunk.HEADER_SIZE, len);

			return data;
		}

		public WaveTags.eFrames Type
		{
			get
			{
				return frameType;
			}
		}

		public string ID
		{
			get
			{
				return frameID;
			}
		}

		public string Name
		{
			get
			{
				return frameType.ToString();
			}
		}
		public string Value
		{
			get
			{
				return frameValue;
			}
			set
			{
				frameValue = value;
				
				if (value != null)
				{
					// An even-length value gets two NULs and an odd one a single NUL, so the
					// stored length is always even and ends in NUL; "Rock!" (5 characters) becomes
					// 6 bytes.
					if (Value.Length % 2 == 0)
						padding = "\x00\x00";
					else
						padding = "\x00";

					size = RIFF_Chunk.HEADER_SIZE + Value.Length + padding.Length;
				}
				else
					size = 0;
			}
		}

		internal int Size
		{
			get
			{
				return size;
			}
		}

		#region IComparable Members

		public int CompareTo(object obj)
		{
			return frameID.CompareTo(((WaveInfoFrame)obj).ID);

		}

		#endregion
	}

	public class WaveFormat
	{
		int		bitsPerSample;
		int		channels;
		long	miliseconds;
		int		samplesPerSecond;
		int		bitrate;

		public WaveFormat(int _bitsPerSample, int _channels, long _miliseconds, int _samplesPerSecond)
		{
			bitsPerSample = _bitsPerSample;
			channels = _channels;
			miliseconds = _miliseconds;
			samplesPerSecond = _samplesPerSecond;
			// Kilobits per second, truncated: 44100 * 16 * 2 / 1000 = 1411.
			bitrate = samplesPerSecond * bitsPerSample * channels / 1000;
		}

		public int BitResolution
		{
			get
			{
				return bitsPerSample;
			}
		}

		public int Channels
		{
			get
			{
				return channels;
			}
		}

		public long Miliseconds
		{
			get
			{
				return miliseconds;
			}
		}

		public int SampleRate
		{
			get
			{
				return samplesPerSecond;
			}
		}

		public int Bitrate
		{
			get
			{
				return bitrate;
			}
		}
	}

	/// <summary>
	/// A chunk header read from the file: four ASCII ID bytes, then a little-endian size that
	/// excludes the 8-byte header. Offset is where the header starts.
	/// </summary>
	internal class RIFF_Chunk
	{
		public const int	HEADER_SIZE = 8;
		
		long	size;
		string	id = "";
		long	offset;
		
		public 	RIFF_Chunk(byte[] buf, long FileOffset)
		{
			id = Encoding.ASCII.GetString(buf, 0, 4); 
			// Reading the size as unsigned turns FF FF FF FF into 4294967295 instead of -1.
			size = (uint)FileUtil.BytesLE_ToInt32(buf, 4);

			offset = FileOffset;
		}

		public byte[] GetData(FileStream stream)
		{
			// Reads no more than the file still holds: a chunk of size 100 at offset 900 in a
			// 950-byte file gives 42 bytes.
			long available = stream.Length - offset - RIFF_Chunk.HEADER_SIZE;
			long length = Math.Min(size, Math.Max(available, 0));

			byte[]	buffer = new byte[(int)length];
			
			stream.Seek(offset + RIFF_Chunk.HEADER_SIZE, SeekOrigin.Begin);
			stream.Read(buffer, 0, (int)length);

			return buffer;
		}

		public long Size
		{
			get
			{
				return size;
			}
		}

		public string ID
		{
			get
			{
				return id;
			}
		}

		public long Offset
		{
			get
			{
				return offset;
			}
		}
	}
}
