/// <summary>
/// A hero's entry in a list, made from the prefab GUI/Widget/CharacterGridItem.
/// </summary>
public class CharacterGridItem : MonoExtension
{
}
