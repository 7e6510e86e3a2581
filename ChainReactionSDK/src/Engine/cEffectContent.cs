/*
 * Carries designs XML and blueprints XML as two public strings.
 */
namespace ChainReactionSDK.Engine
{
    public class cEffectContent
    {
        public string DesignsXML;
        public string BlueprintsXML;
    }
}
