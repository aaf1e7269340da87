/// <summary>
/// Build indexes of the scenes: 0 is the boot scene holding GameBoot.
/// </summary>
public class SceneIndex
{
	public const int MainScene = 1;
}
