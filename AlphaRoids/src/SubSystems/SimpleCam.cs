/*
 * Follows a region of the world by panning when a bounding box enters strips along the edges of
 * the view. PanCamera and the Move methods push a target position by PanSpeed. ClampToBounds keeps
 * both positions inside the range a full view can scroll, and Update eases the real position
 * toward the target. The zoom methods change CamScale, and while it is not 1, panning and easing
 * stop.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlphaRoids.SubSystems
{
    public class SimpleCam
    {
        public int PanSpeed = 6; // max pan speed
        public int MinPanSpeed = 1;

        /// <summary>
        /// Holds the largest top-left coordinates the view can have, not a world rectangle;
        /// ClampToBounds relies on its X and Y being 0.
        /// </summary>
        public Rectangle CameraBounds;
        public Rectangle FullBounds;
        //Size of the viewing area.
        public int FieldWidth;
        public int FieldHeight;

        /// <summary>
        /// The position is truncated to whole pixels here.
        /// </summary>
        public Rectangle ViewArea
        {
            get 
            { 
                 return new Rectangle(
                    (int)Position.X,
                    (int)Position.Y,
                    FieldWidth,
                    FieldHeight);

            }
        }
        public float CamScale = 1f;
        //The camera object's position. This is the top left corner of the rectangular
        //camera's viewing area.
        private Vector2 cameraPosition;
        
        public Vector2 Position
        {
            get { return cameraPosition; }
            set { cameraPosition = value; }
        }

        public bool Zoomed
        {
            get { return CamScale != 1f; }
        }

        private Vector2 TargetPosition;
        double fieldSize = .25;

        private float PreZoomCamScale = 1f;
        private Vector2 PreZoomPosition = Vector2.Zero;

        #region Public Methods
        public SimpleCam(int fieldWidth, int fieldHeight, int BoundsX, int BoundsY)
        {
            cameraPosition = new Vector2(0, 0);
            TargetPosition = cameraPosition;
            FieldWidth = fieldWidth;
            FieldHeight = fieldHeight;
            // For a 1600x1200 world and an 800x600 view, the camera ranges 0..800 by 0..600; a
            // world smaller than the view gives 0 and pins the camera.
            CameraBounds = new Rectangle(0, 0, (int)MathHelper.Max(BoundsX - fieldWidth, 0), (int)MathHelper.Max(BoundsY - fieldHeight, 0));
            FullBounds = new Rectangle(0, 0, BoundsX, BoundsY);
        }


        /// <summary>
        /// Edge strips are fieldSize of the view; at .25 and 800 wide, LeftField covers the first
        /// 200 pixels and RightField starts 600 in.
        /// </summary>
        private Rectangle LeftField
        { get { return new Rectangle(ViewArea.X, ViewArea.Y, (int)(ViewArea.Width * fieldSize), ViewArea.Height); } }

        private Rectangle RightField
        {  get { return new Rectangle(ViewArea.X + (ViewArea.Width - (int)(ViewArea.Width * fieldSize)), ViewArea.Y, (int)(ViewArea.Width * fieldSize), ViewArea.Height); }  }

        private Rectangle TopField
        {  get { return new Rectangle(ViewArea.X, ViewArea.Y, ViewArea.Width, (int)(ViewArea.Height * fieldSize)); }  }

        private Rectangle BottomField
        {   get { return new Rectangle(ViewArea.X, ViewArea.Y + (ViewArea.Height - (int)(ViewArea.Height * fieldSize)), ViewArea.Width, (int)(ViewArea.Height * fieldSize)); }  }

        /// <summary>
        /// Offset by fieldSize and shrunk by twice fieldSize. At .25 and an 800x600 view, it starts
        /// at x+200, y+150 and is 400x300.
        /// </summary>
        private Rectangle CenterField
        {  get { return new Rectangle(ViewArea.X + (int)(ViewArea.Width * fieldSize), ViewArea.Y + (int)(ViewArea.Height * fieldSize), ViewArea.Width - (int)(ViewArea.Width * (fieldSize * 2)), ViewArea.Height - (int)(ViewArea.Height * (fieldSize * 2))); }  }

        /// <summary>
        /// A box spanning both the left and right strips triggers both moves, which cancel; the top
        /// and bottom strips work the same way.
        /// </summary>
        public void PanCamera(Rectangle boundingBox)
        {
            if (!Zoomed)
            {
                if (boundingBox.Intersects(LeftField))
                    MoveLeft();

                if (boundingBox.Intersects(RightField))
                    MoveRight();

                if (boundingBox.Intersects(TopField))
                    MoveUp();

                if (boundingBox.Intersects(BottomField))
                    MoveDown();
            }

           
            
        }

        /// <summary>
        /// Only the target moves here; Update closes the distance over later frames.
        /// </summary>
        public void MoveTarget(Vector2 Direction)
        {
            TargetPosition += Direction;
            ClampToBounds();
        }

        public void MoveLeft()
        {
            MoveTarget(new Vector2(-PanSpeed, 0));
        }
        public void MoveRight()
        {
            MoveTarget(new Vector2(PanSpeed, 0));
        }
        public void MoveUp()
        {
            MoveTarget(new Vector2(0, -PanSpeed));
        }
        public void MoveDown()
        {
            MoveTarget(new Vector2(0, PanSpeed));
        }
        /// <summary>
        /// Moves the camera at once but leaves TargetPosition as it was, so while not zoomed Update
        /// then eases back toward that target.
        /// </summary>
        public void CenterOn(Vector2 point)
        {

            cameraPosition.X = point.X;
            cameraPosition.Y = point.Y;
            cameraPosition.X -= FieldWidth / 2;
            cameraPosition.Y -= FieldHeight / 2;

            ClampToBounds();
        }

        /// <summary>
        /// Width and Height act as upper limits because CameraBounds starts at 0,0.
        /// </summary>
        private void ClampToBounds()
        {
            cameraPosition.X = MathHelper.Max(Position.X, CameraBounds.X);
            cameraPosition.Y = MathHelper.Max(Position.Y, CameraBounds.Y);
            cameraPosition.X = MathHelper.Min(Position.X, CameraBounds.Width);
            cameraPosition.Y = MathHelper.Min(Position.Y, CameraBounds.Height);

            TargetPosition.X = MathHelper.Max(TargetPosition.X, CameraBounds.X);
            TargetPosition.Y = MathHelper.Max(TargetPosition.Y, CameraBounds.Y);
            TargetPosition.X = MathHelper.Min(TargetPosition.X, CameraBounds.Width);
            TargetPosition.Y = MathHelper.Min(TargetPosition.Y, CameraBounds.Height);
        }

        /// <summary>
        /// Both points in the centre field grow the scale by .01 up to 1 and shift the camera 10 up
        /// and left without clamping. Points in opposite edge strips shrink it by .01 down to .66,
        /// which takes about 34 calls from 1.
        /// </summary>
        public void ZoomCamera(Point point1, Point point2)
        {
            if (CenterField.Contains(point1) && CenterField.Contains(point2))
            {
                CamScale = (float)Math.Min(1.0, CamScale + .01f);
              
                cameraPosition.X -= 10;
                cameraPosition.Y -= 10;
            }

            if ((RightField.Contains(point1) && LeftField.Contains(point2))
                || (RightField.Contains(point2) && LeftField.Contains(point1))
                || (TopField.Contains(point1) && BottomField.Contains(point2))
                || (BottomField.Contains(point1) && TopField.Contains(point2)))
            {
                CamScale = (float)Math.Max(.66, CamScale - .01f);
            }
        }


        /// <summary>
        /// The pre-zoom state is saved only when not already zoomed, so repeated calls keep the
        /// last unzoomed scale and position.
        /// </summary>
        public void ZoomOut(bool PreserveScale)
        {
            if (PreserveScale)
            {
                if (!Zoomed)
                {
                    PreZoomCamScale = CamScale;
                    PreZoomPosition = Position;
                }
            }

            this.Position = Vector2.Zero;
            CamScale = .667f;

        }

        /// <summary>
        /// Without a saved state, the restored values are the defaults, scale 1 and position zero.
        /// The false path resets only the scale and leaves the position wherever ZoomOut put it.
        /// </summary>
        public void ZoomNormal(bool PreservedScale)
        {
            if (PreservedScale)
            {
                CamScale = PreZoomCamScale;
                Position = PreZoomPosition;
            }
            else
                CamScale = 1;
        }

        public void Update(GameTime gt)
        {
            

            if (!Zoomed)
            {
                float distance = Vector2.Distance(this.Position, TargetPosition);
                Vector2 direction = TargetPosition - this.Position;

                // Normalizing a zero vector would give NaN, so the direction stays zero when the
                // camera is already on target.
                if (direction != Vector2.Zero)
                    direction.Normalize();

                // Speed is a fifth of the remaining distance, clamped to MinPanSpeed..PanSpeed
                // (1..6 by default) and never past the target. At 100 units away it moves 6, at
                // 10 away it moves 2, and under 1 away it lands on the target.
                float speed = distance / 5;

                speed = MathHelper.Min(MathHelper.Clamp(speed, MinPanSpeed, PanSpeed), distance);
                Position += direction * speed;

                
            }
        }

        /// <summary>
        /// Values above .5 make opposite strips overlap and give CenterField a negative size.
        /// </summary>
        public void CreateFields(double FieldSizes)
        {
            fieldSize = FieldSizes;


        }

        #endregion

    }


}
