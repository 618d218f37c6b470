-- Schema of the steeler database (context steelerEntities, model ModelSteeler): one table per entity.
-- Matches DataAccessLayer/Models/ModelSteeler.ssdl. SQLite does not enforce the REFERENCES clauses unless foreign keys are switched on.

CREATE TABLE "CurveTable" (
    "PartID" nvarchar,
    "CurveID" nvarchar,
    "CurveData" blob,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "UnrolledData" blob,
    "ProjectID" int REFERENCES "ProjectList" ("ID")
);

CREATE TABLE "CutoutTable" (
    "PartID" nvarchar,
    "CutoutID" nvarchar,
    "CutoutData" blob,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "UnrolledData" blob,
    "ProjectID" int REFERENCES "ProjectList" ("ID")
);

CREATE TABLE "cutPartStifRelation" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "StiffenerID" int NOT NULL REFERENCES "SeparateStiffenerTable" ("ID"),
    "PartID" int NOT NULL REFERENCES "PartList" ("ID"),
    "isCollar" bit,
    "CutoutType" nvarchar
);

CREATE TABLE "Group" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "Data" blob
);

CREATE TABLE "Marker" (
    "markingPartID" nvarchar,
    "MarkerID" nvarchar,
    "MarkerData" blob,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "containerPartID" nvarchar,
    "fromStiffener" bit NOT NULL,
    "onOtherSide" bit NOT NULL,
    "UnrolledData" blob,
    "ProjectID" int REFERENCES "ProjectList" ("ID"),
    "markingPartCustomName" nvarchar
);

CREATE TABLE "nsBlock" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "ProjectID" int NOT NULL REFERENCES "ProjectList" ("ID")
);

CREATE TABLE "nsMaterial" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "Density" real NOT NULL,
    "Abbreviation" nvarchar,
    "AddedBy" int,
    "ShowTo" int
);

CREATE TABLE "partExtension" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "partID" int NOT NULL REFERENCES "PartList" ("ID"),
    "extValue" int NOT NULL,
    "edgeCurve" blob
);

CREATE TABLE "PartList" (
    "POZ" int NOT NULL,
    "PartID" nvarchar,
    "Thickness" real NOT NULL,
    "CurveData" blob,
    "MarkerData" blob,
    "BlockNo" nvarchar,
    "Type" nvarchar,
    "Frame" nvarchar,
    "Throw" nvarchar,
    "Plane" nvarchar,
    "Normal" nvarchar,
    "isCut" int,
    "cutData" blob,
    "PartType" nvarchar,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Nested" bit NOT NULL,
    "PartData" blob,
    "ProjectID" int NOT NULL REFERENCES "ProjectList" ("ID"),
    "MaterialID" int NOT NULL REFERENCES "nsMaterial" ("ID"),
    "isSymOf" int REFERENCES "PartList" ("ID"),
    "PlateID" int REFERENCES "Plate" ("ID"),
    "Weight" real,
    "lcgM" real,
    "tcgM" real,
    "vcgM" real,
    "CustomName" nvarchar,
    "CustomNameType" nvarchar,
    "Document" nvarchar
);

CREATE TABLE "Plate" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "MaterialID" int NOT NULL REFERENCES "nsMaterial" ("ID"),
    "ProjectID" int NOT NULL REFERENCES "ProjectList" ("ID"),
    "Number" nvarchar,
    "Scrap" real NOT NULL,
    "Thickness" real NOT NULL,
    "prepareDate" datetime NOT NULL,
    "partsWeight" real NOT NULL,
    "Notes" nvarchar,
    "CuttingLength" real NOT NULL,
    "MarkLength" real NOT NULL,
    "Width" int NOT NULL,
    "Height" int NOT NULL,
    "scrapOf" int REFERENCES "Plate" ("ID"),
    "BlockName" nvarchar
);

CREATE TABLE "ProfileTypes" (
    "Name" nvarchar,
    "ProfileData" blob,
    "w" real NOT NULL,
    "h" real NOT NULL,
    "w2" real,
    "h2" real,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "hpC" real,
    "hpR" real,
    "Type" nvarchar,
    "AddedBy" int REFERENCES "SteelerCompany" ("ID"),
    "ShowTo" int REFERENCES "SteelerCompany" ("ID")
);

CREATE TABLE "ProjectList" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "ProjectName" nvarchar,
    "Lenght" real NOT NULL,
    "Beam" real NOT NULL,
    "Draught" real NOT NULL,
    "BlockCount" int NOT NULL,
    "Mastori" real NOT NULL,
    "FrameSpacing" real NOT NULL,
    "HullNumber" nvarchar,
    "Number" nvarchar,
    "CompanyID" int NOT NULL REFERENCES "SteelerCompany" ("ID"),
    "Shipyard" nvarchar,
    "CreateDate" datetime
);

CREATE TABLE "SeparateStiffenerTable" (
    "PartID" nvarchar,
    "ProfileType" nvarchar,
    "Throw" nvarchar,
    "InOut" nvarchar,
    "refCurve" blob,
    "StiffenerID" int NOT NULL,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "PartListID" int NOT NULL REFERENCES "PartList" ("ID"),
    "onSweepLine" bit NOT NULL,
    "ProjectID" int REFERENCES "ProjectList" ("ID"),
    "StartPos" int,
    "EndPos" int,
    "RefCrvAxis" nvarchar,
    "StartCutType" nvarchar,
    "EndCutType" nvarchar,
    "facePlateMoveAmount" real,
    "Orientation" nvarchar,
    "LimberCutType" nvarchar,
    "Extension" real,
    "Number" int,
    "ExtensionStart" real,
    "StartPosV2" real,
    "EndPosV2" real,
    "NeutralAxisLength" real,
    "Document" nvarchar,
    "CustomName" nvarchar,
    "CustomNameType" nvarchar,
    "PlateID" int REFERENCES "Plate" ("ID"),
    "MaterialID" int REFERENCES "nsMaterial" ("ID")
);

CREATE TABLE "SteelerCompany" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar
);

CREATE TABLE "SteelerParameter" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "Value" nvarchar,
    "Info" nvarchar
);

CREATE TABLE "SurfaceTable" (
    "PartID" nvarchar,
    "SurfaceData" blob,
    "UnrollData" blob,
    "SurfaceID" nvarchar,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "ProjectID" int REFERENCES "ProjectList" ("ID")
);

CREATE TABLE "testPart" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "Data" blob
);

CREATE TABLE "Thickness" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Thickness" nvarchar,
    "AddedBy" int REFERENCES "SteelerCompany" ("ID"),
    "ShowTo" int REFERENCES "SteelerCompany" ("ID")
);

CREATE TABLE "Types" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Type" nvarchar,
    "Code" nvarchar
);

CREATE TABLE "nsFeedback" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Email" nvarchar,
    "Message" nvarchar,
    "CompanyID" int NOT NULL REFERENCES "SteelerCompany" ("ID"),
    "LicenseDuration" int NOT NULL,
    "CreateDate" datetime
);

CREATE TABLE "SteelerFrame" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Number" int NOT NULL,
    "Position" real NOT NULL,
    "ProjectID" int NOT NULL REFERENCES "ProjectList" ("ID"),
    "NumberV2" real
);

CREATE TABLE "Profile" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "ProfileID" int NOT NULL REFERENCES "ProfileTypes" ("ID"),
    "BlockID" int NOT NULL REFERENCES "nsBlock" ("ID"),
    "PlaneData" blob,
    "CurveData" blob,
    "MaterialID" int NOT NULL REFERENCES "nsMaterial" ("ID"),
    "Number" int NOT NULL,
    "StartPointData" blob,
    "EndPointData" blob,
    "StartCut" nvarchar,
    "EndCut" nvarchar,
    "StartExtension" real,
    "EndExtension" real,
    "PlateID" int REFERENCES "Plate" ("ID")
);

CREATE TABLE "StiffenerEndType" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Code" nvarchar,
    "Name" nvarchar,
    "AddedBy" int NOT NULL REFERENCES "SteelerCompany" ("ID"),
    "ShowTo" int NOT NULL REFERENCES "SteelerCompany" ("ID")
);

CREATE TABLE "StiffenerCustomCutout" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "StiffenerID" int NOT NULL REFERENCES "SeparateStiffenerTable" ("ID"),
    "Type" nvarchar,
    "Radius" real NOT NULL,
    "Width" real NOT NULL,
    "Height" real NOT NULL,
    "CenterLocation" nvarchar
);

CREATE TABLE "StiffenerCutoutType" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "StiffenerType" nvarchar,
    "Code" nvarchar,
    "Name" nvarchar,
    "AddedBy" int NOT NULL REFERENCES "SteelerCompany" ("ID"),
    "ShowTo" int NOT NULL REFERENCES "SteelerCompany" ("ID")
);

CREATE TABLE "StiffenerCollarCutoutType" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Type" nvarchar,
    "Code" nvarchar,
    "Name" nvarchar,
    "AddedBy" int NOT NULL REFERENCES "SteelerCompany" ("ID"),
    "ShowTo" int NOT NULL REFERENCES "SteelerCompany" ("ID")
);
