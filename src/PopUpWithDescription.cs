/// <summary>
/// Window with a thumbnail, a title and a longer description (character unlocks, the story end).
/// </summary>
public class PopUpWithDescription : PopUpWithThumbMaterial
{
}
