/*
 * Empty marker attribute placed on the animation classes.
 */
namespace SLua
{
    public class CustomLuaClassAttribute : System.Attribute
    {
        public CustomLuaClassAttribute()
        {
        }
    }
}
