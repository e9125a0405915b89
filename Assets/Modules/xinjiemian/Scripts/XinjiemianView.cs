/*
 * A view that, during setup, gives its "center/vol" button the "bg2" sprite and logs a message
 * when that button is clicked. It also subscribes its OnCharacterContact handler to the
 * CharacterContact event and then raises that event itself with a string payload. Destroy removes
 * the subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using AlvoZo;

class XinjiemianView : ViewBase
{
    private Button btn;
    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        btn = FindComponent<Button>("center/vol");
        var img = btn.gameObject.GetComponent<Image>();
        img.sprite = ResManager.Instance.LoadSprite("bg2");
        EventTriggerListener.Get(btn.gameObject).onClick = OnBtnClick;
        EventManager.Instance.AddEvent(EventName.CharacterContact, OnCharacterContact);
        CommonEventData data = new CommonEventData();
        data.stringValue = "cccc";
        EventManager.Instance.TriggerEvent(EventName.CharacterContact, data);
    }

    private void OnBtnClick(GameObject go)
    {
        DebugUtil.Log("bbbb");
    }

    /// <summary>
    /// This handler casts the payload to CommonEventData without checking, so any other sender of
    /// CharacterContact has to pass that type.
    /// </summary>
    private void OnCharacterContact(IEventData data)
    {
        CommonEventData cdata = (CommonEventData)data;
        DebugUtil.Log(cdata.stringValue);
    }

    public override void Destroy()
    {
        base.Destroy();
        EventManager.Instance.RemoveEvent(EventName.CharacterContact, OnCharacterContact);
    }
}
