-- Schema of the drafting database (context draftingEntities, model ModelNSDrafting): one table per entity.
-- Matches DataAccessLayer/Models/ModelNSDrafting.ssdl. SQLite does not enforce the REFERENCES clauses unless foreign keys are switched on.

CREATE TABLE "Assembly" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "ProjectID" int NOT NULL REFERENCES "DraftingProject" ("ID"),
    "BlockName" nvarchar,
    "Description" nvarchar
);

CREATE TABLE "AssemblyPart" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "AssemblyID" int NOT NULL REFERENCES "Assembly" ("ID"),
    "AttributeKey" nvarchar,
    "AttributeValue" nvarchar,
    "CustomName" nvarchar
);

CREATE TABLE "DraftingCompany" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar
);

CREATE TABLE "DraftingFrame" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Number" int NOT NULL,
    "Position" real NOT NULL,
    "ProjectID" int NOT NULL REFERENCES "DraftingProject" ("ID"),
    "NumberV2" real
);

CREATE TABLE "DraftingParameter" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT
);

CREATE TABLE "DraftingProject" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "ServerID" int NOT NULL,
    "ShipyardID" int NOT NULL REFERENCES "DraftingShipyard" ("ID"),
    "Length" real,
    "Beam" real,
    "Draught" real,
    "Mastori" int,
    "BlockCount" int,
    "FrameSpacing" int,
    "UiName" nvarchar,
    "AddedBy" int REFERENCES "DraftingCompany" ("ID"),
    "xMin" int,
    "zMin" int
);

CREATE TABLE "DraftingShipyard" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "UiName" nvarchar,
    "ServerID" int NOT NULL,
    "AddedBy" int REFERENCES "DraftingCompany" ("ID")
);

CREATE TABLE "DraftingUser" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "FirstLetters" nvarchar,
    "AddedBy" int REFERENCES "DraftingCompany" ("ID")
);

CREATE TABLE "DrawingSystem" (
    "Name" nvarchar,
    "Code" nvarchar,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "AddedBy" int REFERENCES "DraftingCompany" ("ID")
);

CREATE TABLE "DrawingType" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "YachtType" nvarchar,
    "LengthCondition" nvarchar,
    "NameTr" nvarchar,
    "ParentName" nvarchar,
    "ParentNameTr" nvarchar,
    "ParentNumber" int NOT NULL,
    "Number" int NOT NULL,
    "CE" bit NOT NULL,
    "RINA" bit NOT NULL,
    "BV" bit NOT NULL,
    "AddedBy" int NOT NULL REFERENCES "DraftingCompany" ("ID")
);

CREATE TABLE "ndDiagramType" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar
);

CREATE TABLE "ndProjectDiagramType" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "ProjectID" int NOT NULL REFERENCES "DraftingProject" ("ID"),
    "StructureTypeID" int NOT NULL REFERENCES "ndStructureType" ("ID"),
    "DiagramTypeID" int NOT NULL REFERENCES "ndDiagramType" ("ID")
);

CREATE TABLE "ndStructureType" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar
);

CREATE TABLE "SaveScene" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "ProjectID" int NOT NULL REFERENCES "DraftingProject" ("ID")
);

CREATE TABLE "Serialized" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT
);

CREATE TABLE "SubAssembly" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "MasterAssemblyID" int NOT NULL REFERENCES "Assembly" ("ID"),
    "ChildAssemblyID" int NOT NULL REFERENCES "Assembly" ("ID")
);
