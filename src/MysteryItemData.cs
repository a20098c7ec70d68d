/*
 * Plain data holder with no behavior, pairing configured ranges and prices with current count,
 * price and discount.
 */
using UnityEngine;

public class MysteryItemData  {
    public string tag;
    public string name;
    public int probability;
    public int minnum;
    public int maxnum;
    public int price;
    public int discount10;
    public int discount50;
    public int discount100;
    public string intro;
    public int curnum;
    public int curprice;
    public int curdiscount;
}
