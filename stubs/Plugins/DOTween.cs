// Stand-in for the DOTween tweening plug-in (namespace DG.Tweening). The game's DataManager only
// names the namespace in a `using`; nothing of it is called, so it holds one placeholder type.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
