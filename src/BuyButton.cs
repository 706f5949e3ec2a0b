/*
 * Holds the child UILabel named Price, looked up at Start.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour
{
    public UILabel price;

    void Start ()
    {
        price = SuckLess.Get<UILabel>(gameObject, "Price");
    }
}
