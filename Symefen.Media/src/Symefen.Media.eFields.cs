namespace Symefen.Media
{
    /// <summary/>
    public enum eFields
    {
        /// <summary/>
        id = 0,
        /// <summary/>
        file_path = 1,
        /// <summary/>
        file_name = 2,
        /// <summary/>
        title = 3,
        /// <summary/>
        artist = 4,
        /// <summary/>
        album = 5,
        /// <summary/>
        year = 6,
        /// <summary/>
        volume_label = 7,
        /// <summary/>
        file_size = 8,
        /// <summary/>
        time = 9,
        /// <summary/>
        bitrate = 10,
        /// <summary/>
        file_type = 11,
        /// <summary/>
        rating = 12,
        /// <summary/>
        bpm = 13,
        /// <summary/>
        comment = 14,
        /// <summary/>
        track = 15,
        /// <summary/>
        bit_resolution = 16,
        /// <summary/>
        sample_rate = 17,
        /// <summary/>
        channels = 18,
        /// <summary/>
        genre_id = 19,
        /// <summary/>
        miliseconds = 20,
        /// <summary/>
        genre = 21,
        /// <summary/>
        modified_time = 22
    }
}
