/*
 * Plain data holder pairing a float price with an integer credit amount.
 */
using UnityEngine;

public class PricePoint
{
    public float price = 0;
    public int  credits = 0;
}
