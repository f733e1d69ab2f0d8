/*
 * Wraps one ScopeId string; it has no initializer, so starts null.
 */
namespace NorneVio
{
	public class SimpleScopeIds
	{
		public string ScopeId { get; set; }
	}
}
