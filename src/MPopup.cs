/// <summary>
/// Adds no members to MScene, so it behaves exactly as MScene does.
/// </summary>
public class MPopup : MScene {
}
