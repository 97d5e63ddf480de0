using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MiviLin
{
    /// <summary>
    /// A list of text items drawn in one font. One item is selected: it is drawn in the selected
    /// colour, and the others in the item colour.
    /// </summary>
    public class menu
    {
        Color itemColor;
        Color selectedColor;
        SpriteFont font;
        List<string> itemText = new List<string>();
        List<Vector2> itemPosition = new List<Vector2>();

        /// <summary>
        /// The index of the selected item, 0 being the first one added.
        /// </summary>
        public int curMenuItem { get; private set; }

        public menu(Color itemColor, Color selectedColor, SpriteFont font)
        {
            this.itemColor = itemColor;
            this.selectedColor = selectedColor;
            this.font = font;
        }

        public void addMenuItem(string text, Vector2 position)
        {
            itemText.Add(text);
            itemPosition.Add(position);
        }

        // The selection wraps from the first item to the last, and back.
        public void selectPrev()
        {
            curMenuItem--;
            if (curMenuItem < 0) curMenuItem = itemText.Count - 1;
        }

        public void selectNext()
        {
            curMenuItem++;
            if (curMenuItem >= itemText.Count) curMenuItem = 0;
        }

        /// <summary>
        /// Draws every item. The caller has called Begin on the SpriteBatch.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int a = 0; a < itemText.Count; a++)
            {
                if (a == curMenuItem)
                {
                    spriteBatch.DrawString(font, itemText[a], itemPosition[a], selectedColor);
                }
                else
                {
                    spriteBatch.DrawString(font, itemText[a], itemPosition[a], itemColor);
                }
            }
        }
    }
}
