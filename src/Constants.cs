/*
 * Shared fixed limits, default display strings, a read-only list of country dialling prefixes,
 * registry names and service-centre numbers, all exposed as constants.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace SMSRTUConfig
{
	public class Constants
	{
		public const int MaxUsers = 10;
		public const int MaxMessages = 16;
		public const int MaxDigital = 8;
		public const int MaxAnalog = 2;
		public const int MaxEscalations = 4;
		public const int MaxControlPrograms = 4;

		public const int MaxUnitsLen = 7;
		public const int MaxNameLen = 30;
		public const int MaxCellLen = 16;

		public const int MaxRTUName = 48;

		public const string DefaultRTUName = "My SMS Messenger";
		public const string DefaultLabel = "Unused";
		/// <summary>
		/// Consists only of spaces, so an unset cell shows as blank while its text is still
		/// non-empty.
		/// </summary>
		public const string DefaultCell = "                   ";
		public const string DefaultBlankEntry = "Add Entry";
		public const string DefaultUnits = "Units";
		public const string DefaultNoName = "[Unknown User]";
		public const string DefaultNoOutputs = "No Outputs Configured";

		public const string LocalRTUSuffix = "(This Device)";

		public const int LocalRTUId = 10;

		// country codes
		public struct CountryPrefix
		{
			/// <summary>
			/// Readonly fields behind getter-only properties make each prefix immutable once
			/// constructed.
			/// </summary>
			private readonly string _country;
			private readonly int _prefix;

			public CountryPrefix( string country, int prefix )
			{
				_country = country;
				_prefix = prefix;
			}

			public string Country
			{
				get
				{
					return _country;
				}
			}

			public int Prefix
			{
				get
				{
					return _prefix;
				}
			}
		}

		/// <summary>
		/// Wrapping the array in ReadOnlyCollection means attempts to add or remove entries through
		/// IList throw NotSupportedException.
		/// </summary>
		public static readonly IList<CountryPrefix> CountryCodes = new ReadOnlyCollection<CountryPrefix>( new CountryPrefix[] {
				new CountryPrefix( "New Zealand", 64 ),
				new CountryPrefix( "Australia", 61 ),
				new CountryPrefix( "Uruguay", 598 )
		} );

		/// <summary>
		/// Doubled backslashes are C# escapes, giving single-backslash separators in the key path.
		/// </summary>
		public const string RegPath = "Software\\VellaZa\\SMSRTU";
		public const string RegTestPressed = "TestPressed";
		public const string RegLastConfig = "LastConfigFolder";

		public const string SP_Vodafone = "Vodafone (NZ)";
		/// <summary>
		/// Stored as long because these numbers exceed the int range, for example 6421600600 is
		/// above 2,147,483,647.
		/// </summary>
		public const long SP_VodafoneSMSC = 6421600600;

		public const string SP_Telecom = "Spark (NZ)";
		public const long SP_TelecomSMSC = 64277439010;

		// 2-Degrees uses number 1. It's no mistake!
		public const string SP_2Degrees = "2-Degrees (NZ)";
		public const long SP_2DegreesSMSC = 64220227672;

		public const string SP_Telstra = "Telstra (Aus)";
		public const long SP_TelstraSMSC = 61418706700;

		public const string SP_Other = "Other";
	}

	// used by xml deserialiser
	public class CountryPrefix
	{
		/// <summary>
		/// Public mutable fields let an XML deserialiser fill instances, unlike the readonly nested
		/// struct of the same name.
		/// </summary>
		public int Prefix;
		public string Country;
	}
}
