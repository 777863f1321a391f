// Kind of shader property a ShaderAnimation drives.
public enum ShaderAnimationType
{
    Float,
    Vector,
    Color
}
