/// <summary>
/// A row of images, its children: shows the first ones and hides the rest.
/// </summary>
public class ImageGrouper : MonoExtension
{
    public void SetEnabledCount(int count)
    {
        for (int index = 0; index < _CachedTransform.childCount; ++index)
        {
            _CachedTransform.GetChild(index).gameObject.SetActive(index < count);
        }
    }
}
