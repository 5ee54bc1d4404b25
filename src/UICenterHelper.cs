/*
 * Centres two UI elements as one row around x = 0 in their local space, changing only their x
 * positions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UICenterHelper
    {
        public static void CenterImageWithText(Image img, Text text, float offset)
        {
            // Example: text 100, image 40 and offset 10 give a width of 150 and a start of -75;
            // the image centre goes to -55 and the text to -25, where its span begins after the
            // gap.
            float textWidth = text.preferredWidth;
            float imgWidth = img.preferredWidth;
            float contentWidth = textWidth + imgWidth + offset;
            float startpoint = -contentWidth * 0.5f;
            Vector3 imgPos = img.transform.localPosition;
            imgPos.x = startpoint + imgWidth * 0.5f;
            img.transform.localPosition = imgPos;

            Vector3 textPos = text.transform.localPosition;
            textPos.x = startpoint + imgWidth + offset;
            text.transform.localPosition = textPos;
        }

        public static void CenterTextWithText(Text textOne, Text textTwo, float offset)
        {
            // Same layout for two texts: textOne gets its centre, and textTwo gets the start of
            // its span after the gap.
            float textOneWidth = textOne.preferredWidth;
            float textTwoWidth = textTwo.preferredWidth;
            float contentWidth = textOneWidth + textTwoWidth + offset;
            float startpoint = -contentWidth * 0.5f;
            Vector3 textOnePos = textOne.transform.localPosition;
            textOnePos.x = startpoint + textOneWidth * 0.5f;
            textOne.transform.localPosition = textOnePos;

            Vector3 textTwoPos = textTwo.transform.localPosition;
            textTwoPos.x = startpoint + textOneWidth + offset;
            textTwo.transform.localPosition = textTwoPos;
        }
    }

}
