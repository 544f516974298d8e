/*
 * One row of the character list. It shows the character's name, description, icon and state (0
 * locked, 1 can be unlocked, 2 owned). A click on the row unlocks a state-1 character, then hands
 * the row's index to the list, which previews it and keeps it if owned.
 */
using UnityEngine;

public class CharacterItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel DescLabel;
    public UISprite Icon;
    public UISprite LockSprite;
    public UISprite UnlockSprite;
    public UISprite SelectBg;

    private CharacterData curCharacterData;
    private int curIndex;
    private Void_Int_Delegate onSelect;

    public void Reset(CharacterData curdata, int index, Void_Int_Delegate onSelect)
    {
        curCharacterData = curdata;
        curIndex = index;
        this.onSelect = onSelect;

        NameLabel.text = curdata.Name;
        DescLabel.text = curdata.Desc;
        Icon.spriteName = curdata.Icon;
        UpdateState();
        ChangeSelectBg(PlayerPrefsManager.GetCurCharacter());
    }

    void UpdateState()
    {
        int state = PlayerPrefsManager.GetCharacterState(curCharacterData.ID);
        LockSprite.enabled = state == 0;
        UnlockSprite.enabled = state == 1;
    }

    public void ChangeSelectBg(int selected)
    {
        SelectBg.enabled = selected == curIndex;
    }

    void OnClick()
    {
        if (PlayerPrefsManager.GetCharacterState(curCharacterData.ID) == 1)
        {
            PlayerPrefsManager.SetCharacterState(curCharacterData.ID, 2);
            MonoSingleton<GameController>.Instance.CurMissionManager.SaveMissionValue(GameDefine.MISSIONTYPE.UNLOCK_CHARACTER, 1);
            MyFlurry.CharacterSelect(curCharacterData.ID);
            UpdateState();
        }
        onSelect(curIndex);
    }
}
