/*
 * HyperLink sends its clicks, along with its stored value, to the HyperLinkSource that PrepareLink
 * gave it. The source forwards each click to its subclass's OnLinkTo, unless the "enableLink"
 * parameter in Translate turned links off.
 */
using UnityEngine;
using Game.Extension;

public class HyperLink : MonoExtension {
    public HyperLinkSource _LinkSource;
    public string _LinkValue;

    void OnClick() {
        if (null == _LinkSource) {
            return;
        }

        _LinkSource.PerformLinkTo(this, _LinkValue);
    }
}

public abstract class HyperLinkSource : Game.Extension.Base {
    private bool _EnableLink = true;

    public virtual void Translate(HashParameters parameters) {
        // A missing key keeps the current setting.
        _EnableLink = parameters.Get<bool>("enableLink", _EnableLink);
    }

    public virtual void PrepareLink(HyperLink hyperLink, string val) {
        hyperLink._LinkSource = this;
        hyperLink._LinkValue = val;
    }

    public void PerformLinkTo(HyperLink hyperLink, string val) {
        if (!_EnableLink) {
            return;
        }
        OnLinkTo(hyperLink, val);
    }

    protected abstract void OnLinkTo(HyperLink hyperLink, string val);
}
