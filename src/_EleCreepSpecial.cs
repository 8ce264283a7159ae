/// <summary>
/// Special creep traits, with None as the default zero value.
/// </summary>
public enum _EleCreepSpecial { None, Healing, Fast, Undead, Regen, Mechanical, Avenger, TimeLapse, Swarm, Image, Bulky }
