/*
 * Pickup sprite whose image depends on its BonusType. Load applies a magenta tint and a small
 * scale, then loads the texture matching Type, so Type must be set before Load is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AlphaRoids;

namespace AlphaRoids.Entities
{
    public class Bonus : Sprite
    {
        public BonusType Type;

        public Bonus(Game game)
            : base(game)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void Load()
        {
            // Tint and scale are applied on every Load, so reloading after a Type change keeps
            // them.
            SpriteColor = Color.Magenta;
            Scale = 0.06f;

            // A Type outside these four cases leaves SpriteTex as it was.
            switch (Type)
            {
                case BonusType.WBeam:
                    {
                        SpriteTex = Game.Content.Load<Texture2D>(@"Images\WBeam");
                    }
                    break;
                case BonusType.Bomb:
                    {
                        SpriteTex = Game.Content.Load<Texture2D>(@"Images\OBomb");
                    }
                    break;
                case BonusType.Life:
                    {
                        SpriteTex = Game.Content.Load<Texture2D>(@"Images\YShip");
                    }
                    break;
                case BonusType.Upgrade:
                    {

                        SpriteTex = Game.Content.Load<Texture2D>(@"Images\Upgraydd");
                    }
                    break;
            }
        }

        public override void Update(GameTime gameTime)
        {

            base.Update(gameTime);
        }
    }
}
