/*
 * Six base elements, each one below its TowerElementDamage element number.
 */
namespace EleTD
{
    //Standard 6
    public enum _BaseElement
    {
        Water,
        Fire,
        Nature,
        Earth,
        Light,
        Darkness
    }

}
