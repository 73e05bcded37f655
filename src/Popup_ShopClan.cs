/*
 * The clan shop popup of the clan boss screen. No goods of its own are given by the game's data;
 * it opens and closes like any popup.
 */
public class Popup_ShopClan : Popup
{
}
