/*
 * Serializable exception that passes its one string argument to the base constructor.
 */
using System;

namespace Zalvifen
{
    [Serializable]
    public class ValidationException : FormattedException3
    {
        public ValidationException(string parameterType)
            : base(parameterType)
        {
        }
    }
}
