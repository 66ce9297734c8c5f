/*
 * Routes mouse input to the bench by upgrade: hovering "Ammo" or "Health" previews it, clicking
 * selects it, clicking "Buy" purchases the selection, and any other value does nothing.
 */
using UnityEngine;

public class UpgradeBenchButton : MonoBehaviour
{
    public UpgradeBench bench;
    public string upgrade;
    public int cost;

    void OnMouseOver()
    {
        if (upgrade == "Ammo")
        {
            bench.ShowUpgrade(upgrade, cost);
        }
        else if (upgrade == "Health")
        {
            bench.ShowUpgrade(upgrade, cost);
        }
    }

    void OnMouseDown()
    {
        if (upgrade == "Ammo")
        {
            bench.ChooseUpgrade(upgrade, cost);
        }
        else if (upgrade == "Health")
        {
            bench.ChooseUpgrade(upgrade, cost);
        }
        else if (upgrade == "Buy")
        {
            bench.BuyUpgrade();
        }
    }
}
