/*
 * Example host: plays the part of the program that loads the tag engines (see README.md).
 *   FILE                         show the tags
 *   FILE name=value ...          set eFields (artist, title, ...), Update, show
 *   FILE --remove                remove the tags, show
 *   FILE --bag [Property=value]  the PB_WAV property bag: set, Save, list
 */
using System;
using System.ComponentModel;
using System.IO;
using Symefen.Media;
using Symefen.Media.WaveInfo;

static class Program
{
	static readonly ITagIO[] Engines = { new File_WAV() };

	static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.WriteLine("usage: example FILE [name=value ... | --remove | --bag [Property=value ...]]");
			return 1;
		}
		try
		{
			if (args.Length > 1 && args[1] == "--bag")
				return Bag(args);

			string ext = Path.GetExtension(args[0]).ToLowerInvariant();
			ITagIO engine = Array.Find(Engines, e => Array.IndexOf(e.SupportedExt, ext) >= 0);
			if (engine == null)
			{
				Console.WriteLine("{0}: {1} files are not supported", args[0], ext);
				return 1;
			}

			TagList tags = Load(engine, args[0]);
			if (args.Length > 1)
			{
				if (args[1] == "--remove")
					engine.Remove(tags);
				else
				{
					for (int i = 1; i < args.Length; i++)
					{
						string[] pair = args[i].Split('=', 2);
						tags[Enum.Parse<eFields>(pair[0])].Data = pair[1];
					}
					engine.Update(tags);
				}
				tags = Load(engine, args[0]);
			}

			foreach (TagField field in tags.Fields.Values)
				Console.WriteLine("{0} = {1}", field.Name, field.Data);
			Console.WriteLine("-- frames");
			foreach (FrameInfo frame in engine.FramesInfo(tags))
				Console.WriteLine("{0} ({1}) = {2}", frame.Name, frame.Type, frame.Value);
			Console.WriteLine("-- technical");
			foreach (FrameInfo frame in engine.TechnicalInfo(tags))
				Console.WriteLine("{0} = {1}", frame.Name, frame.Value);
			return 0;
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex.Message);
			return 1;
		}
	}

	static TagList Load(ITagIO engine, string fileName)
	{
		// FilePath stays unset: it joins with a backslash, so the whole path goes in FileName
		TagList tags = new TagList();
		tags.FileName = fileName;
		engine.Load(tags);
		return tags;
	}

	static int Bag(string[] args)
	{
		PB_WAV bag = new PB_WAV();
		ITagPropertyBag io = bag;
		io.Load(args[0]);

		PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(bag);
		for (int i = 2; i < args.Length; i++)
		{
			string[] pair = args[i].Split('=', 2);
			PropertyDescriptor property = properties[pair[0]] ?? throw new ArgumentException(pair[0] + ": no such property");
			property.SetValue(bag, pair[1]);
		}
		if (args.Length > 2)
			io.Save();

		foreach (PropertyDescriptor property in properties)
			Console.WriteLine("{0,-8} {1} {2} = {3}", property.Category, property.Description, property.Name, property.GetValue(bag));
		return 0;
	}
}
