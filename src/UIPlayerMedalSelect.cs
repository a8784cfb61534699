/*
 * Holds one sub-medal slot's sprites, tip string id and medal.
 */
using UnityEngine;

public class UIPlayerMedalSelect : MonoBehaviour
{
    public UISprite bg;
    public UISprite bgCheck;
    public int languageId;
    public int medalId;
}
