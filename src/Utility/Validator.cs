using System;

namespace ElleLia.Utility

{
    public static class Validator
    {
        /// <summary>
        /// Unconditionally throws when p_throwException is true and otherwise returns false,
        /// whatever context it runs in.
        /// </summary>
        public static bool CheckIsEditor(bool p_throwException = true)
        {
            if (p_throwException)
                throw new Exception("Assertion failed: Func has been called outside editor!");

            return false;
        }
    }
}
