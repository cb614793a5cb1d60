using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

// Writes small RIFF/WAVE files for the tests and walks their chunks.
static class Wav
{
	// 44.1 kHz, 16-bit stereo PCM: 176400 bytes a second
	public static byte[] Audio(int length)
	{
		byte[] audio = new byte[length];
		for (int i = 0; i < length; i++)
			audio[i] = (byte)(i % 251 + 1);
		return audio;
	}

	// info: id, value, id, value ...; the LIST/INFO chunk stands before data, or is left out when info is null
	public static string Write(byte[] audio, params string[] info)
	{
		List<byte> body = new List<byte>(Encoding.ASCII.GetBytes("WAVE"));
		Chunk(body, "fmt ", new byte[] { 1, 0, 2, 0, 0x44, 0xAC, 0, 0, 0x10, 0xB1, 2, 0, 4, 0, 16, 0 });
		if (info != null)
		{
			List<byte> list = new List<byte>(Encoding.ASCII.GetBytes("INFO"));
			for (int i = 0; i < info.Length; i += 2)
				Chunk(list, info[i], Encoding.ASCII.GetBytes(info[i + 1] + "\0"));
			Chunk(body, "LIST", list.ToArray());
		}
		Chunk(body, "data", audio);
		List<byte> file = new List<byte>();
		Chunk(file, "RIFF", body.ToArray());
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
		File.WriteAllBytes(path, file.ToArray());
		return path;
	}

	static void Chunk(List<byte> to, string id, byte[] data)
	{
		to.AddRange(Encoding.ASCII.GetBytes(id));
		to.AddRange(BitConverter.GetBytes(data.Length));
		to.AddRange(data);
		if (data.Length % 2 == 1)
			to.Add(0);
	}

	// the chunks after the 12-byte header; throws when one runs past the end of the file
	public static List<(string Id, int Offset, int Size)> Chunks(string path)
	{
		byte[] file = File.ReadAllBytes(path);
		List<(string, int, int)> chunks = new List<(string, int, int)>();
		for (int offset = 12; offset < file.Length;)
		{
			int size = BitConverter.ToInt32(file, offset + 4);
			if (offset + 8 + size > file.Length)
				throw new InvalidDataException("chunk at " + offset + " runs past the end");
			chunks.Add((Encoding.ASCII.GetString(file, offset, 4), offset, size));
			offset += 8 + size + size % 2;
		}
		return chunks;
	}

	public static byte[] Data(string path)
	{
		var data = Chunks(path).Find(c => c.Id == "data");
		byte[] audio = new byte[data.Size];
		Array.Copy(File.ReadAllBytes(path), data.Offset + 8, audio, 0, data.Size);
		return audio;
	}
}
