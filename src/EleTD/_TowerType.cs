/*
 * Tower kinds. Arrow is 0 and Water through Darkness are 1 to 6, the same numbers as the elements
 * in TowerElementDamage. TowerUtility.GetTowerByType returns the Arrow definition when a type has
 * none. Values are positional, so inserting an entry shifts the numbers after it.
 */
namespace EleTD
{
    public enum _TowerType
    {
        //Standard 0
        Arrow,
        //Standard 6
        Water,
        Fire,
        Nature,
        Earth,
        Light,
        Darkness,
        //Standard 1 
        Cannon,
        //Standard 1 
        Periodic,

        Vapor,
        Well,
        Geyser,
        Ice,
        Poison,
        Flame,
        Blacksmith,
        Electricity,
        Magic,
        Mushroom,
        Life,
        Disease,
        Atom,
        Gunpowder,
        Trickery,
        Impulse,
        Haste,
        Windstorm,
        Corrosion,
        Ephemeral,
        Tidal,
        Flooding,
        Polar,
        Muck,
        Hail,
        Quake,
        Nova,
        Jinx,
        Money,
        FlameThrower,
        Runic,
        Incantation,
        Roots,
        Obliteration,
        Laser,
    }
}
