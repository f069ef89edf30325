/*
 * Gives callers one shared object whose public ValidationService field holds an IValidation, set
 * to a new ValidationManager when that object is first built.
 */
using DALVIREN.Core.Interface;
using DALVIREN.Core.Services;

namespace DALVIREN.Core.Helpers
{
    public class ValidationHelper
    {
        public IValidation ValidationService;

        private static ValidationHelper validationHelper;
        public static ValidationHelper GetInstance() {
            if (validationHelper == null)
            {
                validationHelper = new ValidationHelper();
            }
            return validationHelper;
        }

        /// <summary>
        /// Private, so GetInstance is the only way to get an instance.
        /// </summary>
        private ValidationHelper()
        {
            ValidationService = GetValidationManager();
        }

        ValidationManager GetValidationManager() {
            return new ValidationManager();
        }

    }
}
