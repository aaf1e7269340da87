/*
 * Shop tab button that shows either its active look or its normal look, never both.
 */
using UnityEngine;

public class ShopTabBtn : MonoBehaviour {
    [SerializeField]
    private GameObject ACTIVE_OBJ;
    [SerializeField]
    private GameObject NORMAL_OBJ;

    public void ActiveTab(bool active)
    {
        ACTIVE_OBJ.SetActive(active);
        NORMAL_OBJ.SetActive(!active);
    }
}
