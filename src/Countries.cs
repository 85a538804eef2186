/*
 * Serves a fixed, mostly alphabetical list of country and territory names by position. The list is
 * filled the first time Count or GetCountry is used. It can be reached only through those two
 * members, so an entry's index is its only key.
 */
using System.Collections;

namespace Selmerix.DiveAssistant
{
	public class Countries
	{
		/// <summary>
		/// Stays null until the first call to Count or GetCountry fills it; after that the same
		/// list is reused for the life of the process.
		/// </summary>
		private static ArrayList mCountries = null;

		/// <summary>
		/// All members are static, so creating an instance changes nothing.
		/// </summary>
		public Countries()
		{
		}
		/// <summary>
		/// Returns 236, the number of names added in PopulateCountries.
		/// </summary>
		public static int Count
		{
			get
			{
				if (mCountries==null)
				{
					mCountries = new ArrayList();
					PopulateCountries();
				}
				return mCountries.Count;
			}
		}
		/// <summary>
		/// Valid indexes run from 0 to Count - 1, and the ArrayList indexer throws
		/// ArgumentOutOfRangeException outside that range; for example GetCountry(0) is Afghanistan
		/// and GetCountry(235) is Zimbabwe.
		/// </summary>
		public static string GetCountry(int i)
		{
			if (mCountries==null)
			{
				mCountries = new ArrayList();
				PopulateCountries();
			}
			return (string)mCountries[i];
		}
		/// <summary>
		/// Assigns a fresh list before adding, so the list the callers created is replaced rather
		/// than appended to, and a second call would rebuild the same 236 names rather than
		/// duplicate them. Entries keep their insertion order, so adding a name in the middle
		/// shifts every later index by one.
		/// </summary>
		private static void PopulateCountries()
		{
			mCountries = new ArrayList();
			// Index 0; each following line adds one to the index.
			mCountries.Add("Afghanistan");
			mCountries.Add("Albania");
			mCountries.Add("Algeria");
			mCountries.Add("American Samoa");
			mCountries.Add("Andorra");
			mCountries.Add("Angola");
			mCountries.Add("Anguilla");
			mCountries.Add("Antarctica");
			mCountries.Add("Antigua and Barbuda");
			mCountries.Add("Argentina");
			mCountries.Add("Armenia");
			mCountries.Add("Aruba");
			mCountries.Add("Australia");
			mCountries.Add("Austria");
			mCountries.Add("Azerbaijan");
			mCountries.Add("Bahamas");
			mCountries.Add("Bahrain");
			mCountries.Add("Bangladesh");
			mCountries.Add("Barbados");
			mCountries.Add("Belarus");
			mCountries.Add("Belgium");
			mCountries.Add("Belize");
			mCountries.Add("Benin");
			mCountries.Add("Bermuda");
			mCountries.Add("Bhutan");
			mCountries.Add("Bolivia");
			mCountries.Add("Bosnia and Herzegovina");
			mCountries.Add("Botswana");
			mCountries.Add("Bouvet Island");
			mCountries.Add("Brazil");
			mCountries.Add("British Indian Ocean Territory");
			mCountries.Add("Brunei Darussalam");
			mCountries.Add("Bulgaria");
			mCountries.Add("Burkina Faso");
			mCountries.Add("Burundi");
			mCountries.Add("Cambodia");
			mCountries.Add("Cameroon");
			mCountries.Add("Canada");
			mCountries.Add("Cape Verde");
			mCountries.Add("Cayman Islands");
			mCountries.Add("Central African Republic");
			mCountries.Add("Chad");
			mCountries.Add("Chile");
			mCountries.Add("China");
			mCountries.Add("Christmas Island");
			// Names are returned exactly as written here, capitalization included, so code that
			// compares them with stored text must match case or compare without it.
			mCountries.Add("Cocos (keeling) Islands");
			mCountries.Add("Colombia");
			mCountries.Add("Comoros");
			mCountries.Add("Congo");
			mCountries.Add("Cook islandS");
			mCountries.Add("Costa rica");
			// Contains an apostrophe, so pass it through Connection.SQLFix before putting it
			// inside a SQL literal.
			mCountries.Add("Cote d'ivoire");
			mCountries.Add("Croatia");
			mCountries.Add("Cuba");
			mCountries.Add("Cyprus");
			mCountries.Add("Czech Republic");
			mCountries.Add("Denmark");
			mCountries.Add("Djibouti");
			mCountries.Add("Dominica");
			mCountries.Add("Dominican Republic");
			mCountries.Add("Ecuador");
			mCountries.Add("Egypt");
			mCountries.Add("El Salvador");
			mCountries.Add("Equatorial Guinea");
			mCountries.Add("Eritrea");
			mCountries.Add("Estonia");
			mCountries.Add("Ethiopia");
			mCountries.Add("Falkland Islands (malvinas)");
			mCountries.Add("Faroe Islands");
			mCountries.Add("Fiji");
			mCountries.Add("Finland");
			mCountries.Add("France");
			mCountries.Add("French guiana");
			mCountries.Add("French Polynesia");
			mCountries.Add("French Southern Territories");
			mCountries.Add("Gabon");
			mCountries.Add("Gambia");
			mCountries.Add("Georgia");
			mCountries.Add("Germany");
			mCountries.Add("Ghana");
			mCountries.Add("Gibraltar");
			mCountries.Add("Greece");
			mCountries.Add("Greenland");
			mCountries.Add("Grenada");
			mCountries.Add("Guadeloupe");
			mCountries.Add("Guam");
			mCountries.Add("Guatemala");
			mCountries.Add("Guinea");
			mCountries.Add("Guinea-Bissau");
			mCountries.Add("Guyana");
			mCountries.Add("Haiti");
			mCountries.Add("Heard Island and Mcdonald Islands");
			mCountries.Add("Holy See (vatican city state)");
			mCountries.Add("Honduras");
			mCountries.Add("Hong kong");
			mCountries.Add("Hungary");
			mCountries.Add("Iceland");
			mCountries.Add("India");
			mCountries.Add("Indonesia");
			mCountries.Add("Iran");
			mCountries.Add("Iraq");
			mCountries.Add("Ireland");
			mCountries.Add("Israel");
			mCountries.Add("Italy");
			mCountries.Add("Jamaica");
			mCountries.Add("Japan");
			mCountries.Add("Jordan");
			mCountries.Add("Kazakhstan");
			mCountries.Add("Kenya");
			mCountries.Add("Kiribati");
			mCountries.Add("Korea");
			mCountries.Add("Kuwait");
			mCountries.Add("Kyrgyzstan");
			// Also contains an apostrophe, so the same SQLFix step applies.
			mCountries.Add("Lao People's Democratic Republic");
			mCountries.Add("Latvia");
			mCountries.Add("Lebanon");
			mCountries.Add("Lesotho");
			mCountries.Add("Liberia");
			mCountries.Add("Libyan arab Jamahiriya");
			mCountries.Add("Liechtenstein");
			mCountries.Add("Lithuania");
			mCountries.Add("Luxembourg");
			mCountries.Add("Macao");
			mCountries.Add("Macedonia");
			mCountries.Add("Madagascar");
			mCountries.Add("Malawi");
			mCountries.Add("Malaysia");
			mCountries.Add("Maldives");
			mCountries.Add("Mali");
			mCountries.Add("Malta");
			mCountries.Add("Marshall Islands");
			mCountries.Add("Martinique");
			mCountries.Add("Mauritania");
			mCountries.Add("Mauritius");
			mCountries.Add("Mayotte");
			mCountries.Add("Mexico");
			mCountries.Add("Micronesia");
			mCountries.Add("Moldova");
			mCountries.Add("Monaco");
			mCountries.Add("Mongolia");
			mCountries.Add("Montserrat");
			mCountries.Add("Morocco");
			mCountries.Add("Mozambique");
			mCountries.Add("Myanmar");
			mCountries.Add("Namibia");
			mCountries.Add("Nauru");
			mCountries.Add("Nepal");
			mCountries.Add("Netherlands");
			mCountries.Add("Netherlands Antilles");
			mCountries.Add("New Caledonia");
			mCountries.Add("New Zealand");
			mCountries.Add("Nicaragua");
			mCountries.Add("Niger");
			mCountries.Add("Nigeria");
			mCountries.Add("Niue");
			mCountries.Add("Norfolk Island");
			mCountries.Add("Northern Mariana Islands");
			mCountries.Add("Norway");
			mCountries.Add("Oman");
			mCountries.Add("Pakistan");
			mCountries.Add("Palau");
			mCountries.Add("Palestinian Territory");
			mCountries.Add("Panama");
			mCountries.Add("Papua New Guinea");
			mCountries.Add("Paraguay");
			mCountries.Add("Peru");
			mCountries.Add("Philippines");
			mCountries.Add("Pitcairn");
			mCountries.Add("Poland");
			mCountries.Add("Portugal");
			mCountries.Add("Puerto Rico");
			mCountries.Add("Qatar");
			mCountries.Add("Reunion");
			mCountries.Add("Romania");
			mCountries.Add("Russian Federation");
			mCountries.Add("Rwanda");
			mCountries.Add("Saint Helena");
			mCountries.Add("Saint Kitts and Nevis");
			mCountries.Add("Saint Lucia");
			mCountries.Add("Saint Pierre and Miquelon");
			mCountries.Add("Saint Vincent and the Grenadines");
			mCountries.Add("Samoa");
			mCountries.Add("San Marino");
			mCountries.Add("Sao Tome and Principe");
			mCountries.Add("Saudi Arabia");
			mCountries.Add("Senegal");
			mCountries.Add("Serbia and Montenegro");
			mCountries.Add("Seychelles");
			mCountries.Add("Sierra Leone");
			mCountries.Add("Singapore");
			mCountries.Add("Slovakia");
			mCountries.Add("Slovenia");
			mCountries.Add("Solomon Islands");
			mCountries.Add("Somalia");
			mCountries.Add("South Africa");
			mCountries.Add("South Georgia and the south sandwich islands");
			mCountries.Add("Spain");
			mCountries.Add("Sri lanka");
			mCountries.Add("Sudan");
			mCountries.Add("Suriname");
			mCountries.Add("Svalbard and Jan Mayen");
			mCountries.Add("Swaziland");
			mCountries.Add("Sweden");
			mCountries.Add("Switzerland");
			mCountries.Add("Syrian Arab Republic");
			mCountries.Add("Taiwan");
			mCountries.Add("Tajikistan");
			mCountries.Add("Tanzania");
			mCountries.Add("Thailand");
			mCountries.Add("Timor-leste");
			mCountries.Add("Togo");
			mCountries.Add("Tokelau");
			mCountries.Add("Tonga");
			mCountries.Add("Trinidad and Tobago");
			mCountries.Add("Tunisia");
			mCountries.Add("Turkey");
			mCountries.Add("Turkmenistan");
			mCountries.Add("Turks and Caicos Islands");
			mCountries.Add("Tuvalu");
			mCountries.Add("Uganda");
			mCountries.Add("Ukraine");
			mCountries.Add("United Arab Emirates");
			mCountries.Add("United Kingdom");
			// Index 223; inserting any name above this line moves it to 224.
			mCountries.Add("United States");
			mCountries.Add("United States minor outlying islands");
			mCountries.Add("Uruguay");
			mCountries.Add("Uzbekistan");
			mCountries.Add("Vanuatu");
			mCountries.Add("Venezuela");
			mCountries.Add("Vietnam");
			mCountries.Add("Virgin islands");
			mCountries.Add("Wallis and Futuna");
			mCountries.Add("Western Sahara");
			mCountries.Add("Yemen");
			mCountries.Add("Zambia");
			// Index 235, the last entry, which is why Count returns 236.
			mCountries.Add("Zimbabwe");
		}
	}
}
