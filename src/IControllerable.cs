/// <summary>
/// An interface that declares no members, so it requires nothing of implementers.
/// </summary>
public interface IControllerable
{
}
