/*
 * Parses stiffener profile texts into dimensions and builds solid cutter Breps for a stiffener
 * end, chosen by an end-type code. getCutterBrep picks a branch from the larger of the stiffener's
 * width and height. It then either builds a snipe or fixed-name cutter inline or hands the code to
 * a per-prefix builder, several of which parse more numbers from the underscore-separated code.
 * The snipe cutters and the G2, B2 and K1 builders draw a closed outline in the world YZ plane and
 * thicken it both ways along X into a solid. Only the G1 path in the width-dominant branches goes
 * on to test-split the stiffener, shrinking the cutter while the split gives five valid pieces.
 */
using System;
using System.Globalization;
using System.Linq;
using Rhino.Geometry;

namespace TalnoLor.Logic.Handlers
{
    internal partial class csStiffenerHandler
    {
        /// <summary>
        /// Splits a text such as "BP-200x100x10" at '-' into a type code and a dimension text, then
        /// reads width, height and two thicknesses in an order that depends on the type. A parse or
        /// index failure inside the try returns -1 for all four numbers but still returns the type
        /// code.
        /// </summary>
        internal static (string typeOfProfile, double partWidth, double partHeight, double onPartThickness, double surPartThickness) getProfileInfo(string profileText)
        {
            // Only the first two '-' pieces are used. A text with no '-' makes the index on the
            // next line throw outside the try, so that exception reaches the caller instead of the
            // -1 result.
            string typeOfProfile = profileText.Split("-".ToArray())[0];
            string dimensionText = profileText.Split("-".ToArray())[1];
            try
            {
                double partWidth;
                double partHeight;
                double onPartThickness;
                double surPartThickness;
                // For "AB-100x8x30" the pieces are 100, 8 and 30: height 100 and on-part thickness
                // 8. The third value serves as both the width and the sur-part thickness.
                if (typeOfProfile == "AB")
                {
                    string[] dimensions = dimensionText.Split('x');
                    partWidth = double.Parse(dimensions[2], CultureInfo.InvariantCulture);
                    partHeight = double.Parse(dimensions[0], CultureInfo.InvariantCulture);
                    onPartThickness = double.Parse(dimensions[1], CultureInfo.InvariantCulture);
                    surPartThickness = double.Parse(dimensions[2], CultureInfo.InvariantCulture);
                }
                else if (typeOfProfile == "BP")
                {
                    // BP reads width x height x thickness in that order and uses the one thickness
                    // for both parts, so "BP-200x100x10" gives 200, 100, 10, 10.
                    string[] dimensions = dimensionText.Split('x');
                    partWidth = double.Parse(dimensions[0], CultureInfo.InvariantCulture);
                    partHeight = double.Parse(dimensions[1], CultureInfo.InvariantCulture);
                    onPartThickness = double.Parse(dimensions[2], CultureInfo.InvariantCulture);
                    surPartThickness = double.Parse(dimensions[2], CultureInfo.InvariantCulture);
                }
                else if (dimensionText.Contains("+"))
                {
                    // Any other type whose text has a '+' holds two 'x' pairs. The pair before '+'
                    // gives width and height; the pair after gives on-part then sur-part
                    // thickness, so "200x100+10x12" gives 200, 100, 10, 12. AB and BP are tested
                    // first, so a '+' in their text is never read this way.
                    string onPartText = dimensionText.Split("+".ToArray())[0];
                    string surPartText = dimensionText.Split("+".ToArray())[1];
                    string[] onPartDimensions = onPartText.Split("x".ToArray());
                    string[] surPartDimensions = surPartText.Split("x".ToArray());
                    partWidth = double.Parse(onPartDimensions[0], CultureInfo.InvariantCulture);
                    partHeight = double.Parse(onPartDimensions[1], CultureInfo.InvariantCulture);
                    onPartThickness = double.Parse(surPartDimensions[0], CultureInfo.InvariantCulture);
                    surPartThickness = double.Parse(surPartDimensions[1], CultureInfo.InvariantCulture);
                }
                else
                {
                    // A plain 'x' pair gives only width and height, e.g. "100x10" gives 100 and
                    // 10.
                    partWidth = double.Parse(dimensionText.Split("x".ToArray())[0], CultureInfo.InvariantCulture);
                    partHeight = double.Parse(dimensionText.Split("x".ToArray())[1], CultureInfo.InvariantCulture);
                    // NaN marks that no thickness was given, which keeps it distinct from the -1
                    // returned on a parse failure.
                    onPartThickness = double.NaN;
                    surPartThickness = double.NaN;
                }
                return (typeOfProfile, partWidth, partHeight, onPartThickness, surPartThickness);
            }
            catch
            {
                // Reached on any failure inside the try, such as a missing third dimension or a
                // non-numeric piece.
                return (typeOfProfile, -1.0, -1.0, -1.0, -1.0);
            }
        }

        /// <summary>
        /// Builds the cutter solid for one stiffener end and returns it in world coordinates. It
        /// returns null for an unrecognised code or when any step throws. cutterPlane and
        /// stiffenerBrep are used only to place a copy for the G1 split test.
        /// </summary>
        internal static Brep getCutterBrep(string endType, double tol, double stiffenerHeight, double stiffenerWidth, double facePlateMoveAmount, double onPartThickness, double facePlateWSL, Brep stiffenerBrep, Plane cutterPlane)
        {
            // cutterSize is passed only to the G1 builder and drops by 10 after each split test.
            double cutterSize = 100.0;
            int splitCount = 2;
            Brep cutterBrep = null;
            // Every path except G1 in the width-dominant branches returns during the first pass.
            // The loop repeats only while the split gives exactly five valid pieces and cutterSize
            // is still positive. Starting from 100 in steps of 10, that allows at most ten passes,
            // the last with size 10. After that, the last cutter built is returned whatever the
            // split gave.
            do
            {
                // Any exception from a builder or from the split ends the whole method with null.
                // Examples are a code with too few '_' fields, or an outline that yields no planar
                // Brep so that planarBreps[0] fails.
                try
                {
                    // Width larger than height selects the two width-dominant branches, which pass
                    // stiffenerWidth to the builders. Otherwise the last branch passes
                    // stiffenerHeight. Equal sizes go to the last branch.
                    if (stiffenerWidth > stiffenerHeight)
                    {
                        // A nonzero face plate move selects this branch. It differs from the next
                        // one in where the snipe outline is centred, how thick it is made, and in
                        // accepting the BL04 codes.
                        if (facePlateMoveAmount != 0.0)
                        {
                            // Exact names are matched before the prefix tests because they would
                            // otherwise be taken by a prefix branch: "Snipe End" starts with 'S'
                            // and "BL04_30D" with 'B'.
                            switch (endType)
                            {
                                case "Snipe End":
                                    {
                                        // The outline is centred on y = stiffenerWidth. Two steep
                                        // flanks rise from a 30-wide flat at z = 0 (y ± 15) to z =
                                        // 2563.44 at y ± 1510. It is closed underneath by an edge
                                        // that drops to z = -20 on the y + 1510 side.
                                        double y = stiffenerWidth;
                                        Polyline profile = new Polyline(new Point3d[7]
                                        {
                                        new Point3d(0.0, y + 1510.0, -20.0),
                                        new Point3d(0.0, y - 1510.0, 0.0),
                                        new Point3d(0.0, y - 1510.0, 2563.44),
                                        new Point3d(0.0, y - 15.0, 0.0),
                                        new Point3d(0.0, y + 15.0, 0.0),
                                        new Point3d(0.0, y + 1510.0, 2563.44),
                                        new Point3d(0.0, y + 1510.0, -20.0)
                                        });
                                        // The face is thickened by 2 × stiffenerWidth to each side
                                        // of the YZ plane, e.g. 300 each way for a width of 150.
                                        Brep[] planarBreps = Brep.CreatePlanarBreps(profile.ToNurbsCurve(), tol);
                                        return Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 2.0 * stiffenerWidth, tol, both: true, solid: true);
                                    }
                                case "Snipe End 20mm":
                                    {
                                        // The 20mm variant lifts the flat and the flank tops by 20
                                        // (flat at z = 20, tops at 2583.44 = 2563.44 + 20) and
                                        // closes with a level base at z = 0.
                                        double y = stiffenerWidth;
                                        Polyline profile = new Polyline(new Point3d[7]
                                        {
                                        new Point3d(0.0, y + 1510.0, 0.0),
                                        new Point3d(0.0, y - 1510.0, 0.0),
                                        new Point3d(0.0, y - 1510.0, 2583.44),
                                        new Point3d(0.0, y - 15.0, 20.0),
                                        new Point3d(0.0, y + 15.0, 20.0),
                                        new Point3d(0.0, y + 1510.0, 2583.44),
                                        new Point3d(0.0, y + 1510.0, 0.0)
                                        });
                                        Brep[] planarBreps = Brep.CreatePlanarBreps(profile.ToNurbsCurve(), tol);
                                        return Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 2.0 * stiffenerWidth, tol, both: true, solid: true);
                                    }
                                // The BL04 angle in degrees is passed as a literal taken from the
                                // matched name rather than parsed from the code.
                                case "BL04_30D":
                                    return getBL04Brep(stiffenerWidth, 30);
                                case "BL04_45D":
                                    return getBL04Brep(stiffenerWidth, 45);
                                case "BL04_60D":
                                    return getBL04Brep(stiffenerWidth, 60);
                            }
                            // Prefix order matters because longer prefixes must be tested before
                            // the shorter ones they start with. The pairs are TH before T, K1
                            // before K, B2 and B1 before B, L1 before L, JH1 before JH, G1 and G2
                            // before G, ZH before Z, SJ and SH before S, PJ and PH before P, and
                            // EGC and EC before E. This way "TH..." never reaches the T builder.
                            if (endType.StartsWith("C"))
                            {
                                // C-type cutters are built from the code alone, without a
                                // stiffener dimension.
                                return getCTypeCutterBrep(endType);
                            }
                            else if (endType.StartsWith("TH"))
                            {
                                return getTHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("T"))
                            {
                                return getTTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("K1"))
                            {
                                return getK1TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("K"))
                            {
                                return getKTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("B2"))
                            {
                                return getB2TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("B1"))
                            {
                                return getB1TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("B"))
                            {
                                return getBTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("L1"))
                            {
                                return getL1TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("L"))
                            {
                                return getLTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("JH1"))
                            {
                                return getJH1TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("JH"))
                            {
                                return getJHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("G1"))
                            {
                                // G1 is the only branch in this chain that does not return. It
                                // keeps the cutter and falls through to the split test after the
                                // chain.
                                cutterBrep = getG1TypeCutterBrep(endType, stiffenerWidth, cutterSize);
                            }
                            else if (endType.StartsWith("G2"))
                            {
                                return getG2TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("G"))
                            {
                                return getGTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("HR"))
                            {
                                return getHRTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("ZH"))
                            {
                                return getZHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("Z"))
                            {
                                return getZTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("X"))
                            {
                                return getXTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("SJ"))
                            {
                                return getSJTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("SH"))
                            {
                                return getSHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("S"))
                            {
                                return getSTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("PJ"))
                            {
                                return getPJTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("PH"))
                            {
                                return getPHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("P"))
                            {
                                return getPTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("EGC"))
                            {
                                // The E family gets height then width here and in the next branch.
                                // The height-dominant branch passes width then height, so these
                                // builders receive the two sizes in swapped order depending on the
                                // branch.
                                return getEGCTypeCutterBrep(endType, stiffenerHeight, stiffenerWidth);
                            }
                            else if (endType.StartsWith("EC"))
                            {
                                return getECTypeCutterBrep(endType, stiffenerHeight, stiffenerWidth);
                            }
                            else if (endType.StartsWith("E"))
                            {
                                return getETypeCutterBrep(endType, stiffenerHeight, stiffenerWidth);
                            }
                            else
                            {
                                // An unrecognised code yields null without any split test.
                                return null;
                            }
                        }
                        else
                        {
                            // With no face plate move the same prefix dispatch runs. The snipe
                            // outlines are centred on half the width and thickened by a multiple
                            // of the height instead.
                            switch (endType)
                            {
                                case "Snipe End":
                                    {
                                        // The outline is centred on y = stiffenerWidth / 2, e.g.
                                        // 75 for a width of 150, rather than on the full width.
                                        double y = stiffenerWidth / 2.0;
                                        Polyline profile = new Polyline(new Point3d[7]
                                        {
                                        new Point3d(0.0, y + 1510.0, -20.0),
                                        new Point3d(0.0, y - 1510.0, 0.0),
                                        new Point3d(0.0, y - 1510.0, 2563.44),
                                        new Point3d(0.0, y - 15.0, 0.0),
                                        new Point3d(0.0, y + 15.0, 0.0),
                                        new Point3d(0.0, y + 1510.0, 2563.44),
                                        new Point3d(0.0, y + 1510.0, -20.0)
                                        });
                                        Brep[] planarBreps = Brep.CreatePlanarBreps(profile.ToNurbsCurve(), tol);
                                        // Each side extends 4 × stiffenerHeight, e.g. 400 for a
                                        // height of 100.
                                        return Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], stiffenerHeight * 4.0, tol, both: true, solid: true);
                                    }
                                case "Snipe End 20mm":
                                    {
                                        double y = stiffenerWidth / 2.0;
                                        Polyline profile = new Polyline(new Point3d[7]
                                        {
                                        new Point3d(0.0, y + 1510.0, 0.0),
                                        new Point3d(0.0, y - 1510.0, 0.0),
                                        new Point3d(0.0, y - 1510.0, 2583.44),
                                        new Point3d(0.0, y - 15.0, 20.0),
                                        new Point3d(0.0, y + 15.0, 20.0),
                                        new Point3d(0.0, y + 1510.0, 2583.44),
                                        new Point3d(0.0, y + 1510.0, 0.0)
                                        });
                                        Brep[] planarBreps = Brep.CreatePlanarBreps(profile.ToNurbsCurve(), tol);
                                        return Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], stiffenerHeight * 4.0, tol, both: true, solid: true);
                                    }
                            }
                            if (endType.StartsWith("C"))
                            {
                                return getCTypeCutterBrep(endType);
                            }
                            else if (endType.StartsWith("TH"))
                            {
                                return getTHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("T"))
                            {
                                return getTTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("K1"))
                            {
                                return getK1TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("K"))
                            {
                                return getKTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("B2"))
                            {
                                return getB2TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("B1"))
                            {
                                return getB1TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("B"))
                            {
                                return getBTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("L1"))
                            {
                                return getL1TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("L"))
                            {
                                return getLTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("JH1"))
                            {
                                return getJH1TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("JH"))
                            {
                                return getJHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("G1"))
                            {
                                // As in the first branch, G1 keeps the cutter and continues to the
                                // split test.
                                cutterBrep = getG1TypeCutterBrep(endType, stiffenerWidth, cutterSize);
                            }
                            else if (endType.StartsWith("G2"))
                            {
                                return getG2TypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("G"))
                            {
                                return getGTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("HR"))
                            {
                                return getHRTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("ZH"))
                            {
                                return getZHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("Z"))
                            {
                                return getZTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("X"))
                            {
                                return getXTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("SJ"))
                            {
                                return getSJTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("SH"))
                            {
                                return getSHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("S"))
                            {
                                return getSTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("PJ"))
                            {
                                return getPJTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("PH"))
                            {
                                return getPHTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("P"))
                            {
                                return getPTypeCutterBrep(endType, stiffenerWidth);
                            }
                            else if (endType.StartsWith("EGC"))
                            {
                                return getEGCTypeCutterBrep(endType, stiffenerHeight, stiffenerWidth);
                            }
                            else if (endType.StartsWith("EC"))
                            {
                                return getECTypeCutterBrep(endType, stiffenerHeight, stiffenerWidth);
                            }
                            else if (endType.StartsWith("E"))
                            {
                                return getETypeCutterBrep(endType, stiffenerHeight, stiffenerWidth);
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                    else
                    {
                        // Height-dominant stiffeners use one-sided snipe outlines starting near y
                        // = 0 with a fixed thickness. The BF codes are matched here, and every
                        // prefix builder gets stiffenerHeight.
                        switch (endType)
                        {
                            case "Snipe End 20mm":
                                {
                                    // The outline has a 40-wide step from y = -20 to 20 at z = 20,
                                    // then one flank up to z = 2583.44 at y = 1500, and a base at
                                    // z = 0. It has a single flank rather than the mirrored pair
                                    // of the width-dominant snipes.
                                    Polyline profile = new Polyline(new Point3d[6]
                                    {
                                new Point3d(0.0, -20.0, 0.0),
                                new Point3d(0.0, -20.0, 20.0),
                                new Point3d(0.0, 20.0, 20.0),
                                new Point3d(0.0, 1500.0, 2583.44),
                                new Point3d(0.0, 1500.0, 0.0),
                                new Point3d(0.0, -20.0, 0.0)
                                    });
                                    Brep[] planarBreps = Brep.CreatePlanarBreps(profile.ToNurbsCurve(), tol);
                                    // The thickness is a fixed 100 each way, whatever the
                                    // stiffener size.
                                    return Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100.0, tol, both: true, solid: true);
                                }
                            case "Snipe End":
                                {
                                    // This is the same shape 20 lower: the step at z = 0, the
                                    // flank top at 2563.44, and the base at z = -20.
                                    Polyline profile = new Polyline(new Point3d[6]
                                    {
                                new Point3d(0.0, -20.0, -20.0),
                                new Point3d(0.0, -20.0, 0.0),
                                new Point3d(0.0, 20.0, 0.0),
                                new Point3d(0.0, 1500.0, 2563.44),
                                new Point3d(0.0, 1500.0, -20.0),
                                new Point3d(0.0, -20.0, -20.0)
                                    });
                                    Brep[] planarBreps = Brep.CreatePlanarBreps(profile.ToNurbsCurve(), tol);
                                    return Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100.0, tol, both: true, solid: true);
                                }
                            // BF20 needs no size, while BF30 and BF40 are sized from
                            // stiffenerHeight.
                            case "BF20":
                                return getBF20Brep();
                            case "BF30":
                                return getBF30Brep(stiffenerHeight);
                            case "BF40":
                                return getBF40Brep(stiffenerHeight);
                        }
                        if (endType.StartsWith("C"))
                        {
                            return getCTypeCutterBrep(endType);
                        }
                        else if (endType.StartsWith("TH"))
                        {
                            return getTHTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("T"))
                        {
                            return getTTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("K1"))
                        {
                            return getK1TypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("K"))
                        {
                            return getKTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("B2"))
                        {
                            return getB2TypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("B1"))
                        {
                            return getB1TypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("B"))
                        {
                            return getBTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("L1"))
                        {
                            return getL1TypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("L"))
                        {
                            return getLTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("JH1"))
                        {
                            return getJH1TypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("JH"))
                        {
                            return getJHTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("G1"))
                        {
                            // Here G1 returns at once, so no split test runs on the
                            // height-dominant path and cutterSize stays 100.
                            return getG1TypeCutterBrep(endType, stiffenerHeight, cutterSize);
                        }
                        else if (endType.StartsWith("G2"))
                        {
                            return getG2TypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("G"))
                        {
                            return getGTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("HR"))
                        {
                            return getHRTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("ZH"))
                        {
                            return getZHTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("Z"))
                        {
                            return getZTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("X"))
                        {
                            return getXTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("SJ"))
                        {
                            return getSJTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("SH"))
                        {
                            return getSHTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("S"))
                        {
                            return getSTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("PJ"))
                        {
                            return getPJTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("PH"))
                        {
                            return getPHTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("P"))
                        {
                            return getPTypeCutterBrep(endType, stiffenerHeight);
                        }
                        else if (endType.StartsWith("EGC"))
                        {
                            // Width comes before height for the E family on this path, the reverse
                            // of the width-dominant branches.
                            return getEGCTypeCutterBrep(endType, stiffenerWidth, stiffenerHeight);
                        }
                        else if (endType.StartsWith("EC"))
                        {
                            return getECTypeCutterBrep(endType, stiffenerWidth, stiffenerHeight);
                        }
                        else if (endType.StartsWith("E"))
                        {
                            return getETypeCutterBrep(endType, stiffenerWidth, stiffenerHeight);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    // Without a stiffener to test against, the first G1 cutter is returned
                    // unchecked.
                    if (stiffenerBrep == null)
                    {
                        return cutterBrep;
                    }
                    // The split works on a copy moved from world XY onto cutterPlane. The cutter
                    // itself stays in world coordinates, and that is what the method returns.
                    Brep placedCutter = cutterBrep.DuplicateBrep();
                    placedCutter.Transform(Transform.PlaneToPlane(Plane.WorldXY, cutterPlane));
                    // Only valid pieces are counted, using a fixed tolerance of 0.001 rather than
                    // tol. A count of five sends the loop round again with a smaller cutter.
                    Brep[] splitParts = Brep.CreateBooleanSplit(stiffenerBrep, placedCutter, 0.001).Where((Brep r) => r.IsValid).ToArray();
                    splitCount = splitParts.Length;
                    // The size is reduced after the split, so successive passes hand the G1
                    // builder 100, then 90, then 80.
                    cutterSize -= 10.0;
                }
                catch
                {
                    return null;
                }
            }
            while (splitCount == 5 && cutterSize > 0.0);
            // This line is reached only through the G1 path, once the loop stops. It returns the
            // cutter built in the final pass.
            return cutterBrep;
        }

        /// <summary>
        /// Parses "G2_start_length_angle", where parts[0] is the prefix. For "G2_50_200_45" the
        /// flat gap runs from y = 50 to 250. Legs rise outward from each end at 45°, reaching y =
        /// 532.84 and -232.84 at z = 282.84 (400 × cos and sin of 45°). Vertical sides drop to a
        /// base at z = -20.
        /// </summary>
        private static Brep getG2TypeCutterBrep(string endType, double stiffenerWidth)
        {
            string[] parts = endType.Split('_');
            double start = double.Parse(parts[1], CultureInfo.InvariantCulture);
            double length = double.Parse(parts[2], CultureInfo.InvariantCulture);
            double angle = double.Parse(parts[3], CultureInfo.InvariantCulture);
            double leftY = start;
            double rightY = start + length;
            // legLength sets how far each slope runs. At angle 90 the legs stand vertical over the
            // gap ends, since cos 90° is about 0.
            double legLength = 400.0;
            Polyline profile = new Polyline(new Point3d[7]
            {
            new Point3d(0.0, rightY, 0.0),
            new Point3d(0.0, rightY + legLength * Math.Cos(Math.PI * angle / 180.0), legLength * Math.Sin(Math.PI * angle / 180.0)),
            new Point3d(0.0, rightY + legLength * Math.Cos(Math.PI * angle / 180.0), -20.0),
            new Point3d(0.0, leftY - legLength * Math.Cos(Math.PI * angle / 180.0), -20.0),
            new Point3d(0.0, leftY - legLength * Math.Cos(Math.PI * angle / 180.0), legLength * Math.Sin(Math.PI * angle / 180.0)),
            new Point3d(0.0, leftY, 0.0),
            new Point3d(0.0, rightY, 0.0)
            });
            Curve outline = profile.ToNurbsCurve();
            Brep[] planarBreps = Brep.CreatePlanarBreps(outline, 0.1);
            // Like the other outline builders here, it uses a fixed tolerance of 0.1 rather than
            // the caller's tol and thickens 100 each way along X.
            return Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100.0, 0.1, both: true, solid: true);
        }

        /// <summary>
        /// Parses "B2_start_angle". The outline is first drawn along z = 0 from y = -20 out to
        /// start. A 400 leg rises at the angle beyond start, and the outline closes with a base at
        /// z = -20. For "B2_30_45" the leg ends at y = 312.84, z = 282.84.
        /// </summary>
        private static Brep getB2TypeCutterBrep(string endType, double sH)
        {
            string[] parts = endType.Split('_');
            double start = double.Parse(parts[1], CultureInfo.InvariantCulture);
            double angle = double.Parse(parts[2], CultureInfo.InvariantCulture);
            double legLength = 400.0;
            Polyline profile = new Polyline(new Point3d[6]
            {
            new Point3d(0.0, -20.0, 0.0),
            new Point3d(0.0, start, 0.0),
            new Point3d(0.0, start + legLength * Math.Cos(Math.PI * angle / 180.0), legLength * Math.Sin(Math.PI * angle / 180.0)),
            new Point3d(0.0, start + legLength * Math.Cos(Math.PI * angle / 180.0), -20.0),
            new Point3d(0.0, -20.0, -20.0),
            new Point3d(0.0, -20.0, 0.0)
            });
            Curve outline = profile.ToNurbsCurve();
            // Mirroring through the world ZX plane turns y into -y, and the translation then adds
            // sH, so the shape is measured back from y = sH. With sH = 200 the start point lands
            // at y = 170, the leg end at -112.84 and the -20 edge at 220.
            outline.Transform(Transform.Mirror(Plane.WorldZX));
            outline.Translate(sH * Vector3d.YAxis);
            Brep[] planarBreps = Brep.CreatePlanarBreps(outline, 0.1);
            return Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100.0, 0.1, both: true, solid: true);
        }

        /// <summary>
        /// Parses "K1_radius_height". The outline joins an arc of a circle of that radius, centred
        /// at the origin in the YZ plane, to a stepped polyline that runs out to y = sH + 20 and
        /// down to z = -20.
        /// </summary>
        private static Brep getK1TypeCutterBrep(string endType, double sH)
        {
            string[] parts = endType.Split('_');
            double radius = double.Parse(parts[1], CultureInfo.InvariantCulture);
            double height = double.Parse(parts[2], CultureInfo.InvariantCulture);
            Curve circle = new Circle(Plane.WorldYZ, new Point3d(0.0, 0.0, 0.0), radius).ToNurbsCurve();
            // tEnd is the point of the circle nearest (sH, height). For example, radius 35, sH 200
            // and height 50 project to about (33.95, 8.49).
            circle.ClosestPoint(new Point3d(0.0, sH, height), out var tEnd);
            // tTop is the top of the circle, at (0, radius).
            circle.ClosestPoint(new Point3d(0.0, 0.0, radius), out var tTop);
            Point3d midPoint = (circle.PointAt(tEnd) + circle.PointAt(tTop)) / 2.0;
            // Splitting at both parameters gives two arcs. The one passing closer to the midpoint
            // of their chord is kept, which is the shorter arc when the two points are not
            // opposite each other.
            Curve[] arcs = circle.Split(new double[2] { tEnd, tTop });
            arcs[0].ClosestPoint(midPoint, out var tFirst);
            arcs[1].ClosestPoint(midPoint, out var tSecond);
            // When the two distances tie, arcs[1] is taken.
            Curve arc = ((!(arcs[0].PointAt(tFirst).DistanceTo(midPoint) < arcs[1].PointAt(tSecond).DistanceTo(midPoint))) ? arcs[1] : arcs[0]);
            // The polyline starts at the arc's end on the circle and finishes at the circle's top
            // (0, radius), so together with the arc it forms one closed loop. In between it runs
            // to (sH, height), 20 further in y, down to z = -20, back to y = -20, and up to the
            // height of the top.
            Polyline profile = new Polyline(new Point3d[7]
            {
            circle.PointAt(tEnd),
            new Point3d(0.0, sH, height),
            new Point3d(0.0, sH + 20.0, height),
            new Point3d(0.0, sH + 20.0, -20.0),
            new Point3d(0.0, -20.0, -20.0),
            new Point3d(0.0, -20.0, radius),
            new Point3d(0.0, 0.0, radius)
            });
            // Only the first joined curve is used, so the arc and polyline must meet within 0.1 to
            // form the single closed loop that CreatePlanarBreps needs.
            Curve outline = Curve.JoinCurves(new Curve[2] { profile.ToNurbsCurve(), arc }, 0.1)[0];
            Brep[] planarBreps = Brep.CreatePlanarBreps(outline, 0.1);
            return Brep.CreateFromOffsetFace(planarBreps[0].Faces[0], 100.0, 0.1, both: true, solid: true);
        }
    }
}
