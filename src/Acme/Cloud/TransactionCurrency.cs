namespace Acme.Cloud
{
	/// <summary>
	/// Currency of a recorded Transaction. No member is named yet: nothing in the game records a
	/// transaction.
	/// </summary>
	public enum TransactionCurrency
	{
	}
}
