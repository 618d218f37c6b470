/*
 * Converts between a list of frames and a '#'-delimited settings string, and turns a position into
 * a label relative to a frame. ParseCache reads the saved "#number_position" string that
 * getFramePositionsString writes. When no string is saved, ParseCache builds evenly spaced frames
 * from the spacing and project length settings. GetPositionString works on that list in ascending
 * position order.
 */
using TalnoLor.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using static TalnoLor.Logic.Extensions.DoubleExtensions;
using static TalnoLor.Logic.Extensions.StringExtensions;

namespace TalnoLor.Logic.Handlers
{
    class csFramePositionHandler
    {
        internal static string getFramePositionsString(List<csFrame> frameObjs)
        {
            string result = "";

            foreach (var item in frameObjs)
            {
                result += $"#{item.NumberV2.ToStr()}_{item.Position.ToString(CultureInfo.InvariantCulture)}";
            }

            return result;
        }

        internal static string GetPositionString(int posValue)
        {
            var arr = ParseCache();

            double framenumber = arr[0].NumberV2; // ilk frame ın numaerasini en basa atayalim
            double pos = arr[0].Position; // position da ilk frame

            // Keeps the last frame at or before posValue. With frames 0, 1, 2 at 0, 600, 1200, a
            // posValue of 750 stops on frame 1 and gives "1+150", and 600 gives "1". A posValue
            // before the first frame keeps that frame and gives a minus offset. An empty list
            // throws at arr[0].
            for (int i = 0; i < arr.Count; i++)
            {
                //stiffener dogrudan frame da ise direk atamasi yapiliyor
                if (posValue < arr[i].Position)
                {
                    break;
                }

                framenumber = arr[i].NumberV2;
                pos = arr[i].Position;
            }

            if (pos == posValue) return $"{framenumber.ToStr()}";

            if (pos > posValue) return $"{framenumber.ToStr()}-{pos - posValue}";

            return $"{framenumber.ToStr()}+{posValue - pos}";

        }




        internal static List<csFrame> ParseCache()
        {
            List<csFrame> result = new List<csFrame>();
            var framePositionStr = Properties.Settings.Default.framePositions;

            if (string.IsNullOrWhiteSpace(framePositionStr))
            {
                double frameSpacing = Properties.Settings.Default.framespacing;
                double length = Properties.Settings.Default.projectLength * 1000;

                // Rounds length over spacing to a frame count. A length of 12 (12000 after
                // scaling) with spacing 600 gives 20, so frames 0 to 20 are made. A spacing of
                // zero makes the quotient infinite, and Convert.ToInt32 then throws.
                int num = Convert.ToInt32(length / frameSpacing);

                for (int i = 0; i <= num; i++)
                    result.Add(new csFrame() { NumberV2 = i, Position = i * frameSpacing });
            }
            else
            {
                string[] frames = framePositionStr.Split("#".ToArray(), StringSplitOptions.RemoveEmptyEntries);

                foreach (var item in frames)
                {
                    result.Add(new csFrame()
                    {
                        NumberV2 = item.Split('_')[0].ToNum(),
                        Position = double.Parse(item.Split('_')[1], CultureInfo.InvariantCulture)
                    });
                }

                // Sorting by position gives the ascending order that the early break in
                // GetPositionString relies on.
                result = result.OrderBy(r => r.Position).ToList();
            }

            return result;
        }
    }
}
