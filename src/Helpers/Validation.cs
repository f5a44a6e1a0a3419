namespace ZenveLin.Android.Helpers
{
    using System.Text.RegularExpressions;
    using global::Android.Content;
    using global::Android.Content.Res;

    /// <summary>
    /// \brief This class is used for retreiving strings for android resources
    /// </summary>
    public class ResourcesFile
    {
        /// <summary>
        /// The context is used on each lookup, so this object should not outlive it.
        /// </summary>
        private Context context;

        /// <summary>
        /// \brief Constructor of the resources file class
        /// </summary>
        /// <param name="con">the context of the application</param>
        public ResourcesFile(Context con)
        {
            context = con;
        }

        /// <summary>
        /// \brief This function gets a resource string at some resource id
        /// </summary>
        /// <param name="id">the id of the resource file</param>
        /// <returns>the resulting string</returns>
        public string GetResource(int id)
        {
            // GetText returns styled text; it becomes a plain string here, so any styling is
            // dropped.
            return context.Resources.GetText(id);
        }
    }

    /// <summary>
    /// \brief This class validates the different inputs
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// \brief This function validates the input
        /// </summary>
        /// <param name="password">the password</param>
        /// <param name="repeatpassword">the repeated password</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult PasswordCheck(string password, string repeatpassword, Context context)
        {
            // The comparison is exact and case-sensitive. A null password throws; a null repeat
            // fails the check.
            if (password.Equals(repeatpassword))
        {
            return new ValidationResult(true, null);
        }
        else
        {
            return new ValidationResult(false, context.Resources.GetText(Resource.String.InputErrorPasswordWrongRepeat));
        }
    }

        /// <summary>
        /// \brief This function validates the input is not empty
        /// </summary>
        /// <param name="value">the input</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult NotEmptyCheck(string value, Context context)
    {
      // Only the empty string fails; whitespace-only input passes, and null passes because it is
      // not equal to "".
      if (value != "")
      {
        return new ValidationResult(true, null);
      }
      else
      {
            return new ValidationResult(false, context.Resources.GetText(Resource.String.InputErrorEmpty));
        }
    }

        /// <summary>
        /// \brief This function validates the input is numeric
        /// </summary>
        /// <param name="value">the input</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult IsNumericCheck(string value, Context context)
    {
      // Requires at least one ASCII digit and nothing else, so an empty string, a sign or a
      // decimal point fails.
      string strregex = @"^[0-9]+$";
      Regex re = new Regex(strregex);

      // A null value throws inside Regex.IsMatch.
      if (re.IsMatch(value))
      {
        return new ValidationResult(true, null);
      }
      else
      {
            // The resource text is used as a format string with the rejected value as {0}. Null or
            // empty input is passed as "".
            return new ValidationResult(false, string.Format(context.Resources.GetText(Resource.String.InputErrorNonnumeric), string.IsNullOrEmpty(value) ? "" : value));
        }
    }

        /// <summary>
        /// \brief This function validates the input is a valid email address
        /// </summary>
        /// <param name="value">the input</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult IsValidEmailCheck(string value, Context context)
    {
        string strregex = @"^[a-zA-Z0-9._-]+@([a-zA-Z0-9_-]+\.+)+[a-zA-Z]+$";

      Regex re = new Regex(strregex);

      if (re.IsMatch(value))
      {
        return new ValidationResult(true, null);
      }
      else
      {
          return new ValidationResult(false, context.Resources.GetText(Resource.String.InputErrorEmail));
      }
    }

        /// <summary>
        /// \brief This function validates the input (password) is long enough
        /// </summary>
        /// <param name="value">the input</param>
        /// <param name="length">the minimum length of the password</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult PasswordTooShort(string value, int length, Context context)
    {
      // Passes when the length is at least the given minimum. A null value throws.
      if (value.Length >= length)
      {
        return new ValidationResult(true, null);
      }
      else
      {
          return new ValidationResult(false, context.Resources.GetText(Resource.String.InputErrorPasswordTooShort));
        }
    }

        /// <summary>
        /// \brief This function validates the maximum length of an input
        /// </summary>
        /// <param name="fieldname">the name of the input field</param>
        /// <param name="value">the input</param>
        /// <param name="length">the maximum length of the input field</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult MaxLengthCheck(string fieldname, string value, int length, Context context)
    {
      // Passes at the maximum length itself. The message gets fieldname as {0} and the limit as
      // {1}.
      if (value.Length <= length)
      {
        return new ValidationResult(true, null);
      }
      else
      {
        return new ValidationResult(false, string.Format(context.Resources.GetText(Resource.String.InputErrorMaxFiftyChars), fieldname, length));
      }
    }

        /// <summary>
        /// \brief This function validates the PIN is the correct length
        /// </summary>
        /// <param name="value">the input</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult CheckPinLength(string value, Context context)
    {
      // Both bounds are 5, so only a PIN of exactly five characters passes. Digits are not checked
      // here.
      if (value.Length >= 5 && value.Length <= 5)
      {
        return new ValidationResult(true, null);
      }
      else
      {
          return new ValidationResult(false, context.Resources.GetText(Resource.String.InputErrorWrongPin));
      }
    }      

        /// <summary>
        /// \brief This function validates the minimum or maximum input size
        /// </summary>
        /// <param name="value">the input</param>
        /// <param name="minLength">the minimum length of the input field</param>
        /// <param name="maxLength">the maximum length of the input field</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult MinMaxNumberCheck(decimal value, int minLength, int maxLength, Context context)
    {
      // Both bounds are inclusive and are compared as decimals. For 10 to 50, the values 10 and
      // 50.0 pass and 50.01 fails.
      if (value >= minLength && value <= maxLength)
      {
        return new ValidationResult(true, null);
      }
      else
      {
            return new ValidationResult(false, context.Resources.GetText(Resource.String.InputErrorReloadCode));
        }
    }

        /// <summary>
        /// \brief This function validates a input is a round integer
        /// </summary>
        /// <param name="fieldname">the name of the input field</param>
        /// <param name="value">the input</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult RoundedNumberCheck(string fieldname, decimal value, Context context)
    {
      // Math.Round uses banker's rounding, but any value with a fractional part differs from its
      // rounded value and fails. For example, 20.00 passes and 20.5 fails.
      if (value == System.Math.Round(value))
      {
        return new ValidationResult(true, null);
      }
      else
      {
            // fieldname is supplied as {0} to the same reload-code message used by the range
            // check.
            return new ValidationResult(false, string.Format(context.Resources.GetText(Resource.String.InputErrorReloadCode), fieldname));
        }
    }

        /// <summary>
        /// \brief This function validates the input (password) is not similar to the username
        /// </summary>
        /// <param name="username">the username</param>
        /// <param name="password">the password</param>
        /// <param name="context">the context of the application</param>
        /// <returns>the result of the validation</returns>
        public static ValidationResult UsernameEqualsPassword(string username, string password, Context context)
    {
      // The comparison is exact and case-sensitive, so a password that differs only in case
      // passes. A null username throws.
      if (!username.Equals(password))
      {
        return new ValidationResult(true, null);
      }
      else
      {
          return new ValidationResult(false, context.Resources.GetText(Resource.String.InputErrorPasswordNotUsername));
        }
    }
}

/// <summary>
/// \brief This class contains information of a validation result
/// </summary>
public class ValidationResult
{
    /// <summary>
    /// \brief Constructor of the validation result class
    /// </summary>
    /// <param name="result">the result</param>
    /// <param name="message">the message</param>
    public ValidationResult(bool result, string message)
    {
        // Successful results carry a null message; failures carry text from the string resources.
        Result = result;
        ErrorMessage = message;
    }

    /// <summary>
    /// \brief This property gets or sets the status of the result
    /// </summary>
    public bool Result { get; set; }

    /// <summary>
    /// \brief This property gets or sets the message of the result
    /// </summary>
    public string ErrorMessage { get; set; }
}
}
