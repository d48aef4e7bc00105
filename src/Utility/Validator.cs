using System;

namespace ElleLia.Utility

{
    public static class Validator
    {
        /// <summary>
        /// Returns true in the editor. Outside it, throws when p_throwException is true and otherwise
        /// returns false.
        /// </summary>
        public static bool CheckIsEditor(bool p_throwException = true)
        {
            if (UnityEngine.Application.isEditor)
                return true;

            if (p_throwException)
                throw new Exception("Assertion failed: Func has been called outside editor!");

            return false;
        }
    }
}
