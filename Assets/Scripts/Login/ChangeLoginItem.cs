/*
 * One saved-account row in a login-switch list. InitUI binds the phone text and the row and delete
 * buttons. SetData stores a user record and shows its showPhone text. Clicking the row raises
 * LoginChangeItemClick, and clicking delete raises LoginChangeDelClick. Each event carries the
 * stored record inside UserEventData, so the listeners decide what happens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeLoginItem
{
    private GameObject _go;
    private ZJUserInfo _data;

    private Button btn, del;
    private Text phone;
    public void InitUI(GameObject go)
    {
        this._go = go;
        SetActive(true);
        this.phone = UIUtil.FindComponentWithName<Text>(go, "phone");
        this.btn = UIUtil.FindGOWithName(go, "btn").GetComponent<Button>();
        this.btn.onClick.AddListener(() => OnBtnClick());
        this.del = UIUtil.FindGOWithName(go, "del").GetComponent<Button>();
        this.del.onClick.AddListener(() => OnDelClick());
    }
    public void SetData(ZJUserInfo data)
    {
        this._data = data;
        this.phone.text = data.showPhone;
        SetActive(true);
    }

    public void SetActive(bool active)
    {
        this._go.SetActive(active);
    }

    private void OnBtnClick()
    {
        // The event carries the record from the last SetData call.
        var data = new UserEventData();
        data.data = this._data;
        EventManager.Instance.TriggerEvent(EventName.LoginChangeItemClick, data);
    }

    private void OnDelClick()
    {
        var data = new UserEventData();
        data.data = this._data;
        EventManager.Instance.TriggerEvent(EventName.LoginChangeDelClick, data);
    }
}
