/*
 * Minimal contract exposing whether a unit has died.
 */
namespace Assets.TowerDefinitions
{
    public interface IUnit
    {
       bool isDead { get;  } 
    }
}
