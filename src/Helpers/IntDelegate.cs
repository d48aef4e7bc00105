/*
 * Int-returning delegates whose members InvokeAllMembers folds with a MathDelegateOperation.
 */
namespace ElleLia.Helpers
{
	#region  Delegates

	public delegate int IntDelegate();
	public delegate int IntDelegate<in T>(T obj);

	#endregion
}
