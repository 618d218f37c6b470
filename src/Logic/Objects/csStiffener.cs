/*
 * Holds one stiffener: its sweep curves, the part and brep it sits on, profile sizes, start and
 * end positions, cut types, material and record ids, all as plain fields, plus an enum of
 * stiffener kinds. The parameterless constructor leaves every field at its default. The copy
 * constructor gives the copy its own sweep curves and on-part brep, while the remaining references
 * stay shared with the source. csFacePlate derives from it.
 */
using TalnoLor.Logic.Enums;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;

namespace TalnoLor.Logic.Objects {
    class csStiffener {
        internal Curve rawSweepCurve = null;             //unfiltered sweep crv
        internal Curve posFilteredSweepCurve = null;     //position filtered brep crv

        internal RhinoObject docObj = null;            //obj ref of stiffener

        internal RhinoObject onPartObj = null;       //obj ref of onpart
        internal Brep onPartBrep = null;             //on part brep
        internal Surface onPartBrepSurface = null;   //on part brep surface

        /// <summary>
        /// The copy constructor passes this list on by reference, so a copy and its source share
        /// the same list and its cutouts.
        /// </summary>
        internal List<csStiffenerCustomCutout> customCutouts = null;

        internal double width1 = 0;
        internal double width2 = 0;
        internal double height1 = 0;
        internal double height2 = 0;
        internal double facePlateMoveAmount = 0;
        internal double weldingSideLength = 0;
        internal double onPartThickness = 0;
        internal double startExt = 0;
        internal double endExt = 0;
        /// <summary>
        /// These numbers are kept apart from startPosStr and endPosStr below, and both forms are
        /// copied separately, so nothing here keeps them in sync.
        /// </summary>
        internal double startPos = 0;
        internal double endPos = 0;

        /// <summary>
        /// Nullable, so a stiffener made with the parameterless constructor has no number (null)
        /// rather than 0.
        /// </summary>
        internal int? Number = null;     //Profil numarası
        internal string profile = null;      //Profil tipi
        internal string profileType = null;      //Profil tipi(Open/CloseEnd)
        internal string refCrvAxis = null;        //referans eksenimiz

        internal string onPartId = null;         //Baglı olunan partin id si
        internal string onPartCustomName = null; //Baglı olunan partin ismi
        internal string Material = null;      //Malzeme Tipi
        /// <summary>
        /// Null until assigned, which distinguishes "no material" from an id of 0.
        /// </summary>
        internal int? MaterialID = null;    //Malzeme Tipi ID
        internal string MaterialAbbrv = null;    //Malzeme Tipi Ksaltması
        internal string startPosStr = null;
        internal string endPosStr = null;
        internal string startCut = null;     //Baslangıc kesimi tipi
        internal string endCut = null;       //Bitiş kesimi tipi
        internal string Orientation = null;       //Profilin doğrultması
        internal string assemblyName = null;
        internal string CustomName = null;
        internal string limberCutType = null;

        internal string block = null;

        /// <summary>
        /// With no initializer, this starts as FacePlate, the enum's first member, unless it is set
        /// or copied.
        /// </summary>
        internal stiffenerType type;  //stiffener type

        /// <summary>
        /// Both enum fields start at their value 0 when not set or copied.
        /// </summary>
        internal csEnum.InOut inOut;   //bu Stiffenerin hesaba girip girmeyeceği
        internal csEnum.Throw thrw;  //stiffenerin hesap dışı fakat gösterimlerde görülmesini sağlayan property

        internal bool get2D;

        internal int recID = 0;
        internal int projectID = 0;

        /// <summary>
        /// Leaves all references null, all doubles and plain ints 0, the nullable ints null and
        /// get2D false.
        /// </summary>
        public csStiffener() {

        }
        /// <summary>
        /// Calls DuplicateCurve and DuplicateBrep on the source, so the source's rawSweepCurve,
        /// posFilteredSweepCurve and onPartBrep must be non-null or a NullReferenceException is
        /// thrown. Only csStiffener fields are copied; passing a csFacePlate does not carry its
        /// centerMoveAmount.
        /// </summary>
        public csStiffener(csStiffener csStiffener) {
            // The duplicates are separate geometry, so transforming the copy's curves or brep
            // leaves the source unchanged.
            this.rawSweepCurve = csStiffener.rawSweepCurve.DuplicateCurve();
            this.posFilteredSweepCurve = csStiffener.posFilteredSweepCurve.DuplicateCurve();
            this.onPartBrep = csStiffener.onPartBrep.DuplicateBrep();
            // This surface is not duplicated, so it is still the source's object and not taken
            // from the duplicated brep above.
            this.onPartBrepSurface = csStiffener.onPartBrepSurface;
            this.customCutouts = csStiffener.customCutouts;
            this.width1 = csStiffener.width1;
            this.width2 = csStiffener.width2;
            this.height1 = csStiffener.height1;
            this.height2 = csStiffener.height2;
            this.facePlateMoveAmount = csStiffener.facePlateMoveAmount;
            this.weldingSideLength = csStiffener.weldingSideLength;
            this.onPartThickness = csStiffener.onPartThickness;
            this.startExt = csStiffener.startExt;
            this.endExt = csStiffener.endExt;
            this.startPos = csStiffener.startPos;
            this.endPos = csStiffener.endPos;
            this.profile = csStiffener.profile;
            this.profileType = csStiffener.profileType;
            this.refCrvAxis = csStiffener.refCrvAxis;
            this.onPartId = csStiffener.onPartId;
            this.onPartCustomName = csStiffener.onPartCustomName;
            this.Material = csStiffener.Material;
            this.MaterialID = csStiffener.MaterialID;
            this.MaterialAbbrv = csStiffener.MaterialAbbrv;
            this.startPosStr = csStiffener.startPosStr;
            this.endPosStr = csStiffener.endPosStr;
            this.startCut = csStiffener.startCut;
            this.endCut = csStiffener.endCut;
            this.Orientation = csStiffener.Orientation;
            this.assemblyName = csStiffener.assemblyName;
            this.CustomName = csStiffener.CustomName;
            this.block = csStiffener.block;
            this.limberCutType = csStiffener.limberCutType;
            this.inOut = csStiffener.inOut;
            this.thrw = csStiffener.thrw;
            this.get2D = csStiffener.get2D;
            this.recID = csStiffener.recID;
            this.projectID = csStiffener.projectID;
            this.Number = csStiffener.Number;
            // Both document object references are shared with the source, so the copy points at
            // the same Rhino objects.
            this.docObj = csStiffener.docObj;
            this.onPartObj = csStiffener.onPartObj;
            this.type = csStiffener.type;
        }
    }

    /// <summary>
    /// Values stored in a stiffener's type field and carried over by the copy constructor.
    /// </summary>
    internal enum stiffenerType {
        FacePlate,
        FlatBar,
        Tbar,
        Cylindirical,
        FacePlateL,
        FacePlateT,
        Stiffener,
        NotStiffener
    }
}
