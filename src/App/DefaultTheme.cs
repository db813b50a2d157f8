/*
 * A Theme subclass that adds nothing; its empty constructor keeps every Theme field at its
 * default.
 */
namespace App
{
    public class DefaultTheme : Theme, IXmlConfigurable
    {
        
        public DefaultTheme()
        {
            
        }
    }
}
