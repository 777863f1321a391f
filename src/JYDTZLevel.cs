// Difficulty of a play: JALG tests LV1 and LV2 and treats the rest alike.
public enum JYDTZLevel
{
    LV1,
    LV2,
    LV3
}
