/*
 * Three plain property classes hold one seller profile: the user record carries its flags, which
 * start false, an array of image entries and an optional showroom address. No class has logic of
 * its own.
 */
namespace Obsalin
{
	public class OlxUserData
	{
        public string about { get; set; }
        public bool anonymous { get; set; } = false;
        public bool has_phone { get; set; } = false;

        public int id { get; set; }

        /// <summary>
        /// No default is set, so this stays null until assigned and callers must check before
        /// iterating.
        /// </summary>
        public OlxUserImages[] images { get; set; }

        public bool is_banned { get; set; } = false;

        public bool is_business { get; set; } = false;
        public bool is_phone_visible { get; set; } = false;

        public string lang { get; set; }

        /// <summary>
        /// Typed as object, so any shape can be stored; readers must inspect or cast it first.
        /// </summary>
        public object locations { get; set; }

        public string name { get; set; }

        public bool name_provided { get; set; }

        public string phone { get; set; }

        /// <summary>
        /// Stays null when the seller has no showroom, so guard before reading its fields.
        /// </summary>
        public OlxShowroomAddress showroom_address { get; set; } = null;

        public string verification_status { get; set; }
    }
    public class OlxUserImages
    {
        public string external_id { get; set; }
        public int height { get; set; }

        public long id { get; set; }

        public string url { get; set; }


    }
    public class OlxShowroomAddress
    {
        public string Pincode { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string locality { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        /// <summary>
        /// Coordinates are stored as text and need parsing before any numeric use.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }

    }
}
