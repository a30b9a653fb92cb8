/*
 * Builds one Mypet card per entry of StaticGameData._ListPetInfo on the first SetInfo. Later calls
 * refresh the existing cards in order, card i with pet info entry i, all using the given pet
 * screen's prefabs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyPetInfoPopup : GenericPopup {
    public Mypet _PfMyPet;
    public Transform _ParentMypet;
    private int mPetCount;
    private List<Mypet> mListMyPet = new List<Mypet>();

    public void SetInfo(UiPetScreen aPetScreen) {
        if (mListMyPet.Count > 0) {
            for (int i = 0; i < mListMyPet.Count; i++) {
                mListMyPet[i].SetInfo(StaticGameData.Instance._ListPetInfo[i]._Type, StaticGameData.Instance._ListPetInfo[i]._Name, aPetScreen);
            }
        }
        else {
            mPetCount = StaticGameData.Instance._ListPetInfo.Count;
            for (int i = 0; i < mPetCount; i++) {
                Mypet tempPet = Instantiate(_PfMyPet, _ParentMypet);
                tempPet.SetInfo(StaticGameData.Instance._ListPetInfo[i]._Type, StaticGameData.Instance._ListPetInfo[i]._Name, aPetScreen);
                mListMyPet.Add(tempPet);
            }
        }
    }

    private void OnEnable() {
    }
}
