/*
 * Holds one track's tags as TagField objects in a SortedList keyed by eFields, so iterating Fields
 * follows the enum's numeric order rather than the order of adding. The constructor creates every
 * field up front and marks technical and path values read-only for the user. The typed properties
 * read and write through the eFields indexer. String properties cast Data directly, while numeric
 * and date properties use Convert, which turns null into 0 or DateTime.MinValue.
 */
using System;
using System.Collections;

namespace Symefen.Media
{
    /// <summary/>
    public class TagList
    {
        /// <summary/>
        private SortedList fields;

        /// <summary>
        /// Create a new instance of the Tag class witch will be used for storing multimedia file tag information.
        /// </summary>
        public TagList()
        {
            // Every eFields member gets a field here. The properties rely on each key existing,
            // because a missing key makes the indexer return null and reading .Data on it would
            // then throw.
            this.fields = new SortedList();
            // file_name is added before file_path even though its enum value is higher; SortedList
            // reorders them, so Fields lists file_path first.
            this.AddField(eFields.id, typeof(long), true);
            this.AddField(eFields.file_name, typeof(string));
            this.AddField(eFields.file_path, typeof(string), true);
            this.AddField(eFields.title, typeof(string));
            this.AddField(eFields.artist, typeof(string));
            this.AddField(eFields.album, typeof(string));
            this.AddField(eFields.year, typeof(string));
            this.AddField(eFields.volume_label, typeof(string), true);
            this.AddField(eFields.file_size, typeof(long), true);
            this.AddField(eFields.time, typeof(string), true);
            this.AddField(eFields.bitrate, typeof(int), true);
            this.AddField(eFields.file_type, typeof(int), true);
            this.AddField(eFields.rating, typeof(int));
            this.AddField(eFields.bpm, typeof(double));
            this.AddField(eFields.comment, typeof(string));
            this.AddField(eFields.track, typeof(string));
            this.AddField(eFields.bit_resolution, typeof(int), true);
            this.AddField(eFields.sample_rate, typeof(int), true);
            this.AddField(eFields.channels, typeof(int), true);
            this.AddField(eFields.genre_id, typeof(int));
            this.AddField(eFields.miliseconds, typeof(long), true);
            this.AddField(eFields.genre, typeof(string));
            this.AddField(eFields.modified_time, typeof(DateTime));
            // This goes through Data, so a new TagList starts with the id field already marked
            // changed (null to boxed 0).
            ID = 0;
        }

        /// <summary>
        /// Get or Set a Tag field by its ID.
        /// </summary>
        public TagField this[eFields f]
        {
            // SortedList returns null for an absent key. The setter adds or replaces the field
            // without checking that its Name or Index matches the key.
            get { return (TagField)fields[f]; }
            set { fields[f] = value; }
        }
        /// <summary>
        /// Get or Set a Tag field by its index.
        /// </summary>
        public TagField this[int i]
        {
            // The int is cast straight to eFields, so 3 reaches title; a number outside 0 to 22
            // gives a key that is not present, and the getter returns null.
            get { return this[(eFields)i]; }
            set { this[(eFields)i] = value; }
        }


        /// <summary/>
        public string Rating
        {
            // This is a cast, not a conversion, so Data must hold a string or null here.
            get { return (string)(this[eFields.rating].Data); }
            set { this[eFields.rating].Data = value; }
        }

        /// <summary/>
        public int GenreID
        {
            // Convert.ToInt32 turns null, including a stored DBNull read as null, into 0 and
            // parses numeric strings, so an unset genre ID reads as 0.
            get { return Convert.ToInt32(this[eFields.genre_id].Data); }
            set { this[eFields.genre_id].Data = value; }
        }
        /// <summary/>
        public string Genre
        {
            get { return (string)(this[eFields.genre].Data); }
            set { this[eFields.genre].Data = value; }
        }

        /// <summary/>
        public string FilePath
        {
            get { return (string)(this[eFields.file_path].Data); }
            set
            {
                // Assigning null is ignored and keeps the previous path. Otherwise a trailing
                // backslash is ensured, so C:\Music becomes C:\Music\ and FileFullPath can join
                // the path and name directly.
                if (value != null)
                {
                    if (!value.EndsWith("\\"))
                    {
                        value += "\\";
                    }
                    this[eFields.file_path].Data = value;
                }
            }
        }
        /// <summary/>
        public string FileName
        {
            get { return (string)(this[eFields.file_name].Data); }
            set { this[eFields.file_name].Data = value; }
        }
        /// <summary/>
        public string FileFullPath
        {
            // String concatenation treats null as empty, so an unset path returns just the file
            // name.
            get { return FilePath + FileName; }
        }
        /// <summary/>
        public int FileType
        {
            get { return Convert.ToInt32(this[eFields.file_type].Data); }
            set { this[eFields.file_type].Data = value; }
        }

        /// <summary/>
        public string Artist
        {
            get { return (string)(this[eFields.artist].Data); }
            set { this[eFields.artist].Data = value; }
        }
        /// <summary/>
        public string Title
        {
            get { return (string)(this[eFields.title].Data); }
            set { this[eFields.title].Data = value; }
        }
        /// <summary/>
        public string Album
        {
            get { return (string)(this[eFields.album].Data); }
            set { this[eFields.album].Data = value; }
        }
        /// <summary/>
        public string Comment
        {
            get { return (string)(this[eFields.comment].Data); }
            set { this[eFields.comment].Data = value; }
        }
        /// <summary/>
        public string Year
        {
            get { return (string)(this[eFields.year].Data); }
            set { this[eFields.year].Data = value; }
        }
        /// <summary/>
        public string Track
        {
            get { return (string)(this[eFields.track].Data); }
            set { this[eFields.track].Data = value; }
        }
        /// <summary/>
        public int Bitrate
        {
            get { return Convert.ToInt32(this[eFields.bitrate].Data); }
            set { this[eFields.bitrate].Data = value; }
        }
        /// <summary/>
        public string Time
        {
            get { return (string)(this[eFields.time].Data); }
            set { this[eFields.time].Data = value; }
        }
        /// <summary/>
        public long ID
        {
            // Reads the boxed long stored by the constructor; an unset or null id reads as 0.
            get { return Convert.ToInt64(this[eFields.id].Data); }
            set { this[eFields.id].Data = value; }
        }
        /// <summary/>
        public string BPM
        {
            // The cast requires Data to be a string or null; this property does not convert the
            // value.
            get { return (string)(this[eFields.bpm].Data); }
            set { this[eFields.bpm].Data = value; }
        }
        /// <summary/>
        public long FileSize
        {
            get { return Convert.ToInt64(this[eFields.file_size].Data); }
            set { this[eFields.file_size].Data = value; }
        }
        /// <summary/>
        public string VolumeLabel
        {
            get { return (string)(this[eFields.volume_label].Data); }
            set { this[eFields.volume_label].Data = value; }
        }
        /// <summary/>
        public int BitResolution
        {
            get { return Convert.ToInt32(this[eFields.bit_resolution].Data); }
            set { this[eFields.bit_resolution].Data = value; }
        }
        /// <summary/>
        public int SampleRate
        {
            get { return Convert.ToInt32(this[eFields.sample_rate].Data); }
            set { this[eFields.sample_rate].Data = value; }
        }
        /// <summary/>
        public int Channels
        {
            get { return Convert.ToInt32(this[eFields.channels].Data); }
            set { this[eFields.channels].Data = value; }
        }
        /// <summary/>
        public long Miliseconds
        {
            get { return Convert.ToInt64(this[eFields.miliseconds].Data); }
            set { this[eFields.miliseconds].Data = value; }
        }
        /// <summary/>
        public DateTime Modified
        {
            // An unset field reads as DateTime.MinValue through Convert.ToDateTime.
            get { return Convert.ToDateTime(this[eFields.modified_time].Data); }
            set { this[eFields.modified_time].Data = value; }
        }

        internal void AddField(eFields name_id, Type type, bool ReadOnlyForUser)
        {
            // The field's Name is the enum member's text, for example "genre_id", and its Index is
            // the enum's numeric value, 19.
            TagField field = new TagField(name_id.ToString(), type, (int)name_id, ReadOnlyForUser);
            // SortedList.Add throws ArgumentException if the key is already present, so each
            // eFields member can be added only once.
            this.fields.Add(name_id, field);
        }

        internal void AddField(eFields name_id, Type type)
        {
            // Fields added through this overload stay editable by the user.
            this.AddField(name_id, type, false);
        }

        /// <summary>List of Tag fields</summary>
        public SortedList Fields
        {
            // Returns the live list, not a copy. A list assigned through the setter replaces the
            // one the indexer and properties use, so it must contain every key they read.
            get { return this.fields; }
            set { this.fields = value; }
        }
    }
}
