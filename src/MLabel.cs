/// <summary>
/// Adds no members to MUIComponent; only its type sets it apart.
/// </summary>
public class MLabel : MUIComponent {
}
