namespace Torrotro.Downloadable.Models
{
	public interface IHaveId
	{
		string Id { get; }
	}
}
