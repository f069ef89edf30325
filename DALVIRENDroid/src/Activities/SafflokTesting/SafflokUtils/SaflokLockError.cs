using System;
using System.Linq;

namespace DALVIREN.Droid.Activities.SafflokTesting.SafflokUtils
{
	/// <summary>
	/// Constants for representing lock errors.
	/// </summary>
	public class SaflokLockError
	{

		/// <summary>
		/// The code of the lock error.
		/// </summary>
		private readonly int _code;

		/// <summary>
		/// The description of the lock error.
		/// </summary>
		private readonly int _description;

		/// <summary>
		/// Keeps a code and a description number together. The instance is private, so fromCode
		/// returns the enum instead.
		/// </summary>
		private SaflokLockError(int code, int description)
	    {
	        _code = code;
	        _description = description;
	    }

		public int getCode()
		{
			return _code;
		}

		public int getDescription()
		{
			return _description;
		}

		/// <summary>
		/// Gets the lock error code matching the given code.
		/// </summary>
		/// <param name="code">The index code.</param>
		public static SaflokLockErrorCode fromCode(int code)
		{
			// This is a linear scan over the enum values. A code with no matching member,
			// including any outside 0..255, falls back to Any_UnknownError.
			var errorCodes = System.Enum.GetValues(typeof(SaflokLockErrorCode)).Cast<SaflokLockErrorCode>().ToList();
			foreach (var errorCode in errorCodes)
			{
				var number = (int)errorCode;
				if (number == code)
				{
					return errorCode;
				}
			}

			return SaflokLockErrorCode.Any_UnknownError;
		}

		/// <summary>
		/// Each member's value equals the error code the lock reports, so a cast matches it
		/// directly.
		/// </summary>
		public enum SaflokLockErrorCode
		{
			Error113 = 113,
			Error117 = 117,
			Error122 = 122,
			Error123 = 123,
			Error127 = 127,
			Error128 = 128,
			Error129 = 129,
			Error134 = 134,
			Error135 = 135,
			Error136 = 136,
			Error137 = 137,
			Error141 = 141,
			Error149 = 149,
			Error150 = 150,
			Error152 = 152,
			Error154 = 154,
			Error178 = 178,
			Any_UnknownError = 255
		}
	}
}
