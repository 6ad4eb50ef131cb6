/*
 * Base for data records. It holds the common row fields (ids, tree position, text, audit dates and
 * approval) behind properties whose setters mostly raise a modified flag. It also holds static
 * state shared by the whole process: the signed-in user, the permission bit flags tested against
 * that user, and a random id generated lazily. Records sort by sort_order through IComparable.
 * SetCreatedInfo and SetModifiedInfo stamp audit fields from the current user and the local clock,
 * and static helpers format dates in the Hijri calendar and turn null strings into defaults.
 */
namespace PGS325CL.Provider
{
    using System;
    using System.Globalization;
    using System.Security.Cryptography;
    public class BizObject : IComparable
    {
        public BizObject() { }

        public static string SampleControllerIP = "192.168.1.94";
        public static string SampleControllerMAC = "0000";

        protected string secureToken = "<secure-token>";
        protected long _sortOrder;
        /// <summary>
        /// -1 marks a record not yet stored; IsNew tests for it, so a record counts as new until id
        /// is set to zero or more.
        /// </summary>
        protected int _id = -1;
        /// <summary>
        /// Defaults to -1, which related_id_long shows as "-00000001".
        /// </summary>
        protected int _relatedID = -1;

        protected long _leafID;
        protected string _leafName = "";
        protected long _parentID;
        protected long _contentType;
        protected string _title;
        protected string _summary;
        protected string _content;
        /// <summary>
        /// Raised by most setters. leaf_name, creation_date, created_by, modified_by,
        /// modification_date and Tag leave it alone, so stamping audit fields does not by itself
        /// mark a record as changed.
        /// </summary>
        protected bool _modified;

        protected DateTime _InsertDate;
        protected DateTime _creationDate;
        protected string _createdBy;
        protected string _modifiedBy;
        protected DateTime _modificationDate;

        protected bool _Approved = false;

        #region objectTempored

        /// <summary>
        /// This object is a temporary field for any other values
        /// usefull for ruling
        /// 
        ///          File Name               cells id
        /// Images6.jpg(NewNameInDevice)  >    2_2
        /// </summary>
        protected object _tag;

        #endregion
        #region static

        /// <summary>
        /// Zero means no value has been generated yet.
        /// </summary>
        private static long _id_helper = 0;

        /// <summary>
        /// Generated on first read and reused afterwards; because zero means unset, a random result
        /// of zero would be generated again on the next read.
        /// </summary>
        public static long id_helper
        {
            get
            {
                if (_id_helper != 0)
                {
                    return _id_helper;
                }
                return _id_helper = GetRandom();
            }
        }

        /// <summary>
        /// Fills eight bytes from the cryptographic generator and packs them little-endian: byte 0
        /// lands in bits 0-7 and byte 7 in bits 56-63. The result can therefore be any long,
        /// negatives included.
        /// </summary>
        private static long GetRandom()
        {
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();

            byte[] buffer = new byte[8];
            rng.GetBytes(buffer);

            long result = 0;
            int shift = 0;
            foreach (byte b in buffer)
            {
                result |= ((long)b) << (shift * 8);
                shift++;
            }

            return result;
        }

        public static UserNode CurrentUser = new UserNode();

        /// <summary>
        /// The flags are parsed from base-2 strings, giving 1, 2, 4 and 8; the current user's
        /// Permissions value is tested against them with a bitwise AND.
        /// </summary>
        public static long AUTHO_EDIT_USERS = Convert.ToInt64("0000000000000000000000000000000000000000000000000000000000000001", 2); 
        public static long AUTHO_EDIT_PASSWORD = Convert.ToInt64("0000000000000000000000000000000000000000000000000000000000000010", 2);
        public static long AUTHO_EDIT_LOOKUP = Convert.ToInt64("0000000000000000000000000000000000000000000000000000000000000100", 2);
        public static long AUTHO_VIEW_REPORTS = Convert.ToInt64("0000000000000000000000000000000000000000000000000000000000001000", 2);
        /// <summary>
        /// Both of these masks are long.MaxValue, every bit except the sign bit, so the checks that
        /// compare the masked value for equality pass only when all 63 low bits are set.
        /// </summary>
        public static long AUTHO_SYMENEX = long.MaxValue;
        public static long AUTHO_ADMIN = long.MaxValue;

        public static bool IsAuthoSYMENEX
        {
            get
            {
                // Needs both an exact, case-sensitive match on the user name and the full
                // permission mask.
                return CurrentUser.UserName.Equals("symenex") && ((CurrentUser.Permissions & AUTHO_SYMENEX) == AUTHO_SYMENEX);
            }
        }
        public static bool IsAuthoAdmin
        {
            get
            {
                return (CurrentUser.Permissions & AUTHO_ADMIN) == AUTHO_ADMIN;
            }
        }
        public static bool IsAuthoToEditLookup
        {
            get
            {
                // A single-bit flag passes when the masked result is nonzero, so any permission
                // value holding that bit qualifies, the full admin mask included.
                return (CurrentUser.Permissions & AUTHO_EDIT_LOOKUP) > 0;
            }
        }
        public static bool IsAuthoToViewReports
        {
            get
            {
                return (CurrentUser.Permissions & AUTHO_VIEW_REPORTS) > 0;
            }
        }
        public static bool IsAuthoToEditUsers
        {
            get
            {
                return (CurrentUser.Permissions & AUTHO_EDIT_USERS) > 0;
            }
        }
        public static bool IsAuthoToEditPassword
        {
            get
            {
                return (CurrentUser.Permissions & AUTHO_EDIT_PASSWORD) > 0;
            }
        }
        public static string CurrentUserName
        {
            get
            {
                return CurrentUser.UserName;
            }
        }

        #endregion

        #region getters and setters

        public long sort_order
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
                _modified = true;
            }
        }
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                _modified = true;
            }
        }
        public int related_id
        {
            get
            {
                return _relatedID;
            }
            set
            {
                _relatedID = value;
                _modified = true;
            }
        }
        public string related_id_long
        {
            get
            {
                // D8 pads to eight digits: 42 gives "00000042" and the default -1 gives
                // "-00000001".
                return _relatedID.ToString ("D8");
            }
        }
        public long leaf_id
        {
            get
            {
                return _leafID;
            }
            set
            {
                _leafID = value;
                _modified = true;
            }
        }
        public string leaf_name
        {
            get
            {
                return _leafName;
            }
            set
            {
                _leafName = value;
            }
        }
        public long parent_id
        {
            get
            {
                return _parentID;
            }
            set
            {
                _parentID = value;
                _modified = true;
            }
        }
        public long content_type
        {
            get
            {
                return _contentType;
            }
            set
            {
                _contentType = value;
                _modified = true;
            }
        }
        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                _modified = true;
            }
        }
        public string summary
        {
            get
            {
                return _summary;
            }
            set
            {
                _summary = value;
                _modified = true;
            }
        }
        public string content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
                _modified = true;
            }
        }
        public bool modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value;
            }
        }
        public DateTime insert_date
        {
            get
            {
                return _InsertDate;
            }
            set
            {
                _InsertDate = value;
                _modified = true;
            }
        }
        public DateTime creation_date
        {
            get
            {
                return _creationDate;
            }
            set
            {
                _creationDate = value;
            }
        }
        public string creation_date_hjr
        {
            get { return HijriDateShort(creation_date); }
        }
        public string created_by
        {
            get
            {
                return _createdBy;
            }
            set
            {
                _createdBy = value;
            }
        }
        public string modified_by
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                _modifiedBy = value;
            }
        }
        public DateTime modification_date
        {
            get
            {
                return _modificationDate;
            }
            set
            {
                _modificationDate = value;
            }
        }
        public string modification_date_hrj
        {
            get { return HijriDateShort(modification_date); }
        }
        public bool Approved
        {
            get
            {
                return _Approved;
            }
            set
            {
                _Approved = value;
                _modified = true;
            }
        }
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }
        #endregion
        /// <summary>
        /// Sorts ascending by sort_order. A null argument or one that is not a BizObject throws
        /// inside the try. The fallback then compares sort_order with one less than itself, which
        /// for ordinary values yields 1 and places this instance after the other.
        /// </summary>
        public int CompareTo(object obj)
        {
            try
            {
                return this.sort_order.CompareTo(((BizObject)obj).sort_order);
            }
            catch
            {
                return this.sort_order.CompareTo(this.sort_order - 1);
            }
        }

        /// <summary>
        /// Stamps the current user and the local time; neither setter raises the modified flag.
        /// </summary>
        public void SetModifiedInfo()
        {
            this.modified_by = CurrentUserName;
            this.modification_date = DateTime.Now;
        }

        /// <summary>
        /// Reads CurrentUser.UserName directly, the same value that CurrentUserName returns.
        /// </summary>
        public void SetCreatedInfo()
        {
            this.created_by = CurrentUser.UserName;
            this.creation_date = DateTime.Now;
        }

        public bool IsNew { get { return _id <= -1; } }


        //Data Hijri Long Format
        public static string HijriDateLong(DateTime someDate)
        {
            // ar-SA with HijriCalendar produces the Hijri part with Arabic day and month names.
            // ar-AE with GregorianCalendar produces the Gregorian part, and both parts fill one
            // Arabic template.
            CultureInfo arCultureInfoForHijri = new CultureInfo("ar-SA");
            arCultureInfoForHijri.DateTimeFormat.Calendar = new HijriCalendar();
            CultureInfo arCultureInfoForGreg = new CultureInfo("ar-AE");
            arCultureInfoForGreg.DateTimeFormat.Calendar = new GregorianCalendar();

            return String.Format("({0} هـ) الموافق ({1}م)",
                someDate.ToString("dddd dd MMMM yyyy", arCultureInfoForHijri),
                someDate.ToString("dd MMMM yyyy", arCultureInfoForGreg));
        }

        //Data Hijri Short Format
        public static string HijriDateShort(DateTime someDate)
        {
            // Day, month name and year in the Hijri calendar with Arabic month names; a new
            // CultureInfo is built on every call.
            CultureInfo arCultureInfoForHijri = new CultureInfo("ar-SA");
            arCultureInfoForHijri.DateTimeFormat.Calendar = new HijriCalendar();

            return someDate.ToString("dd MMMM, yyyy", arCultureInfoForHijri);
        }

        public static string ConvertNullToEmptyString(string input)
        {
            if (input == null)
            {
                return "";
            }

            return input;
        }

        /// <summary>
        /// Only null maps to def. Any other text goes through int.Parse, so an empty or non-numeric
        /// string throws FormatException and a number outside Int32 throws OverflowException.
        /// </summary>
        public static int ConvertNullToValueInt(string input, int def)
        {
            if (input == null)
            {
                return def;
            }

            return int.Parse(input);
        }
    }
}
