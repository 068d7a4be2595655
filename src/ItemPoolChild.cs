/*
 * Unity component holding one public, Inspector-editable integer on its GameObject.
 */
using UnityEngine;

public class ItemPoolChild : MonoBehaviour {
    public int index;
}
