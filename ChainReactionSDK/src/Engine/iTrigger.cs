/*
 * Trigger contract: configured from XML, cloned per particle and effect, updated with game time,
 * told of death.
 */
using System.Xml;
using Microsoft.Xna.Framework;

namespace ChainReactionSDK.Engine
{
    public interface iTrigger
    {
        void addProperty(XmlTextReader reader);

        iTrigger clone(cParticle parent, cEffect effect);

        void update(GameTime gameTime);

        void onDeath();
    }
}
