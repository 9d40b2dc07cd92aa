/*
 * Fills a car's stat panel, with name and health, engine, brake and steering bars, from a
 * ShopItem. A null item clears the panel to an empty name and zero bars, and any widget left
 * unassigned is skipped. The method is virtual.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfo : MonoBehaviour
{
    public Text itemName;
    public SliderAnimUI health;
    public SliderAnimUI engine;
    public SliderAnimUI brake;
    public SliderAnimUI steering;

    public virtual void ItemChanged(ShopItem shopItem)
    {
        if (itemName != null)
        {
            itemName.text = (shopItem == null) ? string.Empty : shopItem.itemName;
        }
        if (health != null)
        {
            health.SetValue((shopItem == null) ? 0 : shopItem.health);
        }
        if (engine != null)
        {
            engine.SetValue((shopItem == null) ? 0 : shopItem.engine);
        }
        if (brake != null)
        {
            brake.SetValue((shopItem == null) ? 0 : shopItem.brake);
        }
        if (steering != null)
        {
            steering.SetValue((shopItem == null) ? 0 : shopItem.steering);
        }
    }
}
