/*
 * Decides whether a string has the digit layout of an NZ or AU landline or mobile number, in
 * international (+) or national (leading 0) form. Each check builds a Regex from one of eight
 * pattern fields, stores it and its Match in shared fields, and returns on the first success with
 * a message naming the pattern. The first overload limits the checks by PhoneNumberFormat; the
 * second always tries all eight.
 */
using System;
using System.Text.RegularExpressions;

namespace SMSRTUConfig.HelperModules
{
    public class PhoneNumberHelper
    {		
		/// <summary>
		/// Overwritten by every check, so after a call they hold the last pattern tried and its
		/// result.
		/// </summary>
		private Regex _reg;
		private Match _match;
		//NZ +64 and AU +61
		private string _intlPatternLL_NZ = @"^\+(?<IntlCode>\d{2}\s*)(?<AreaCode>[1-9]\s*)(?<TelNumber>\d{3}\s*\d{4,5})$";
		private string _natlPatternLL_NZ = @"^(?<AreaCode>[0][1-9]\s*)(?<TelNumber>\d{3}\s*\d{4,5})$";

		/// <summary>
		/// Overlaps the landline pattern: +64912345678 fits both (64, 9, 12345678 and 64, 91,
		/// 2345678), so the check order decides which message is returned.
		/// </summary>
		private string _intlPatternMN_NZ = @"^\+(?<IntlCode>\d{2}\s*)(?<MobileNetwork>[1-9]\d{1}\s*)(?<TelNumber>\d{3}\s*\d{4,5})$";
		/// <summary>
		/// National mobile uses a three-digit prefix starting with 0, e.g. 0211234567 splits into
		/// 021, 123 and 4567.
		/// </summary>
		private string _natlPatternMN_NZ = @"^(?<MobileNetwork>[0]\d{2}\s*)(?<TelNumber>\d{3}\s*\d{4,5})$";
		
		private string _intlPatternLL_AU = @"^\+(?<IntlCode>\d{2}\s*)(?<AreaCode>[1-9]\s*)(?<TelNumber>\d{4}\s*\d{4})$";
		private string _natlPatternLL_AU = @"^(?<AreaCode>[0][1-9]\s*)(?<TelNumber>\d{4}\s*\d{4})$";

		/// <summary>
		/// The mobile prefix is four digits and the remainder two to six, split as one or two then
		/// one to four.
		/// </summary>
		private string _intlPatternMN_AU = @"^\+(?<IntlCode>\d{2}\s*)(?<MobileNetwork>[1-9]\d{2}\s*[0-9])(?<TelNumber>\d{1,2}\s*\d{1,4})$";
		private string _natlPatternMN_AU = @"^(?<MobileNetwork>[0]\d{3}\s*\d{1})(?<TelNumber>\d{2}\s*\d{1,4})$";

		/// <summary>
		/// Both runs the international group and then the national group.
		/// </summary>
		public enum PhoneNumberFormat
		{
			International,
			National,
			Both
		}
		
		public PhoneNumberHelper()
		{
		}

		/// <summary>
		/// Check if the string could represent an international or
		/// national NZ/AU phone number of cellphone or landline
		/// </summary>
		public bool IsValidPhoneNumber(string phoneNumber, PhoneNumberFormat numberFormat, out string msg)
		{
			// Spaces are stripped before matching, so the \s* in the patterns only ever absorbs
			// other whitespace such as tabs; a null phoneNumber throws here.
			phoneNumber = phoneNumber.Replace(" ", "");
			
			msg = "";
			bool matched = false;
			
			// International patterns need a leading + and national ones a leading 0, so the two
			// groups never both match one string.
			if ((numberFormat == PhoneNumberFormat.Both) || (numberFormat == PhoneNumberFormat.International))
			{
				//check NZ international
				_reg = new Regex(_intlPatternLL_NZ, RegexOptions.IgnorePatternWhitespace);
				_match = _reg.Match(phoneNumber);
				
				if (_match.Success)
				{
					msg = "Matches NZ International Landline pattern";
					matched = true;
					return matched;
				}

				_reg = new Regex(_intlPatternMN_NZ, RegexOptions.IgnorePatternWhitespace);
				_match = _reg.Match(phoneNumber);
				
				if (_match.Success)
				{
					msg = "Matches NZ International Mobile pattern";
					matched = true;
					return matched;
				}
				
				//check AU international
				_reg = new Regex(_intlPatternLL_AU, RegexOptions.IgnorePatternWhitespace);
				_match = _reg.Match(phoneNumber);
				
				if (_match.Success)
				{
					msg = "Matches AU International Landline pattern";
					matched = true;
					return matched;
				}

				_reg = new Regex(_intlPatternMN_AU, RegexOptions.IgnorePatternWhitespace);
				_match = _reg.Match(phoneNumber);
				
				if (_match.Success)
				{
					msg = "Matches AU International Mobile pattern";
					matched = true;
					return matched;
				}
			}

			if ((numberFormat == PhoneNumberFormat.Both) || (numberFormat == PhoneNumberFormat.National))
			{
				
				//check NZ national
				_reg = new Regex(_natlPatternLL_NZ, RegexOptions.IgnorePatternWhitespace);
				_match = _reg.Match(phoneNumber);
				
				if (_match.Success)
				{
					msg = "Matches NZ Local Landline pattern";
					matched = true;
					return matched;
				}

				_reg = new Regex(_natlPatternMN_NZ, RegexOptions.IgnorePatternWhitespace);
				_match = _reg.Match(phoneNumber);
				
				if (_match.Success)
				{
					msg = "Matches NZ Local Mobile pattern";
					matched = true;
					return matched;
				}
				
				//check AU national
				_reg = new Regex(_natlPatternLL_AU, RegexOptions.IgnorePatternWhitespace);
				_match = _reg.Match(phoneNumber);
				
				if (_match.Success)
				{
					msg = "Matches AU Local Landline pattern";
					matched = true;
					return matched;
				}

				_reg = new Regex(_natlPatternMN_AU, RegexOptions.IgnorePatternWhitespace);
				_match = _reg.Match(phoneNumber);
				
				if (_match.Success)
				{
					msg = "Matches AU Local Mobile pattern";
					matched = true;
					return matched;
				}
			}

			// Still false with msg empty when no pattern fits.
			return matched;
		}

		/// <summary>
		/// Tries the same eight patterns, alternating international and national per kind; since
		/// the two forms cannot both match, results equal the Both case of the other overload.
		/// </summary>
		public bool IsValidPhoneNumber(string phoneNumber, out string msg)
		{
			phoneNumber = phoneNumber.Replace(" ", "");
			
			msg = "";
			bool matched = false;
			
			//check NZ international
			_reg = new Regex(_intlPatternLL_NZ, RegexOptions.IgnorePatternWhitespace);
			_match = _reg.Match(phoneNumber);
			
			if (_match.Success)
			{
				msg = "Matches NZ International Landline pattern";
				matched = true;
				return matched;
			}
			
			//check NZ national
			_reg = new Regex(_natlPatternLL_NZ, RegexOptions.IgnorePatternWhitespace);
			_match = _reg.Match(phoneNumber);
			
			if (_match.Success)
			{
				msg = "Matches NZ Local Landline pattern";
				matched = true;
				return matched;
			}

			//check NZ international
			_reg = new Regex(_intlPatternMN_NZ, RegexOptions.IgnorePatternWhitespace);
			_match = _reg.Match(phoneNumber);
			
			if (_match.Success)
			{
				msg = "Matches NZ International Mobile pattern";
				matched = true;
				return matched;
			}
			
			//check NZ national
			_reg = new Regex(_natlPatternMN_NZ, RegexOptions.IgnorePatternWhitespace);
			_match = _reg.Match(phoneNumber);
			
			if (_match.Success)
			{
				msg = "Matches NZ Local Mobile pattern";
				matched = true;
				return matched;
			}

			//check AU international
			_reg = new Regex(_intlPatternLL_AU, RegexOptions.IgnorePatternWhitespace);
			_match = _reg.Match(phoneNumber);
			
			if (_match.Success)
			{
				msg = "Matches AU International Landline pattern";
				matched = true;
				return matched;
			}
			
			//check AU national
			_reg = new Regex(_natlPatternLL_AU, RegexOptions.IgnorePatternWhitespace);
			_match = _reg.Match(phoneNumber);
			
			if (_match.Success)
			{
				msg = "Matches AU Local Landline pattern";
				matched = true;
				return matched;
			}

			//check AU international
			_reg = new Regex(_intlPatternMN_AU, RegexOptions.IgnorePatternWhitespace);
			_match = _reg.Match(phoneNumber);
			
			if (_match.Success)
			{
				msg = "Matches AU International Mobile pattern";
				matched = true;
				return matched;
			}
			
			//check AU national
			_reg = new Regex(_natlPatternMN_AU, RegexOptions.IgnorePatternWhitespace);
			_match = _reg.Match(phoneNumber);
			
			if (_match.Success)
			{
				msg = "Matches AU Local Mobile pattern";
				matched = true;
				return matched;
			}

			return matched;
		}
    }
}
