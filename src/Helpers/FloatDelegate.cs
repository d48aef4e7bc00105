/*
 * Float-returning delegates and the arithmetic used to fold all their members' results.
 */
namespace ElleLia.Helpers
{
	#region Delegates

	public delegate float FloatDelegate();
	public delegate float FloatDelegate<in T>(T obj);

	public enum MathDelegateOperation
	{
		Sum,
		Difference,
		Quotient,
		Product
	}

	#endregion
}
