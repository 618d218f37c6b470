-- Schema of the general database (context generalEntities, model ModelNSGeneral): one table per entity.
-- Matches DataAccessLayer/Models/ModelNSGeneral.ssdl. SQLite does not enforce the REFERENCES clauses unless foreign keys are switched on.

CREATE TABLE "License" (
    "UID" nvarchar,
    "DurationInDays" int NOT NULL,
    "Email" nvarchar,
    "GenerateDate" datetime NOT NULL,
    "Product" nvarchar,
    "LicBase64" nvarchar,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "isActive" bit NOT NULL
);

CREATE TABLE "Version" (
    "Plugin" nvarchar,
    "Number" nvarchar,
    "Info" nvarchar,
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT
);

CREATE TABLE "__MigrationHistory" (
    "MigrationId" nvarchar(150) NOT NULL,
    "ContextKey" nvarchar(300) NOT NULL,
    "Model" blob,
    "ProductVersion" nvarchar(32),
    PRIMARY KEY ("MigrationId", "ContextKey")
);

CREATE TABLE "Drawing" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar(500),
    "YachtType" nvarchar(500),
    "LengthCondition" nvarchar(500),
    "NameTr" nvarchar(500),
    "ParentName" nvarchar(100),
    "ParentNameTr" nvarchar(100),
    "ParentNumber" int NOT NULL,
    "Number" int NOT NULL,
    "CE" bit NOT NULL,
    "RINA" bit NOT NULL,
    "BV" bit NOT NULL
);

CREATE TABLE "Drawings" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar(50),
    "YachtType" nvarchar(50),
    "LengthCondition" nvarchar(50),
    "NameTr" nvarchar(50),
    "ParentName" nvarchar(50),
    "ParentNameTr" nvarchar(50),
    "ParentNumber" int NOT NULL,
    "Number" int NOT NULL,
    "CE" bit NOT NULL,
    "RINA" bit NOT NULL,
    "BV" bit NOT NULL
);

CREATE TABLE "Material" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT
);

CREATE TABLE "Materials" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "Density" real NOT NULL
);

CREATE TABLE "Project" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "ServerID" int NOT NULL,
    "ShipyardID" int NOT NULL,
    "Length" real,
    "Beam" real,
    "Draught" real,
    "Mastori" int,
    "BlockCount" int,
    "FrameSpacing" int,
    "DeckNumber" int,
    "YachtType" nvarchar,
    "HullType" nvarchar,
    "MaxPassengers" int,
    "MaxCrew" int,
    "HullMaterialID" int,
    "SSMaterialID" int,
    "UiName" nvarchar
);

CREATE TABLE "Projects" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "ServerID" int NOT NULL,
    "ShipyardID" int NOT NULL,
    "Length" real,
    "Beam" real,
    "Draught" real,
    "Mastori" int,
    "BlockCount" int,
    "FrameSpacing" int,
    "DeckNumber" int,
    "YachtType" nvarchar,
    "HullType" nvarchar,
    "MaxPassengers" int,
    "MaxCrew" int,
    "HullMaterialID" int,
    "SSMaterialID" int,
    "UiName" nvarchar,
    "Material_ID" int,
    "Material1_ID" int,
    "Material_ID1" int,
    "Material_ID2" int
);

CREATE TABLE "Shipyard" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "ServerID" int NOT NULL,
    "UiName" nvarchar
);

CREATE TABLE "Shipyards" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar,
    "ServerID" int NOT NULL,
    "UiName" nvarchar
);

CREATE TABLE "User" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "FullName" nvarchar,
    "FirstLetters" nvarchar
);

CREATE TABLE "Users" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "FullName" nvarchar,
    "FirstLetters" nvarchar
);

CREATE TABLE "Versions" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Plugin" nvarchar,
    "Number" nvarchar,
    "Info" nvarchar
);

CREATE TABLE "EntityCompanyCode" (
    "ID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "ReferenceID" nvarchar,
    "ReferenceName" nvarchar,
    "PlugIn" nvarchar,
    "CompanyID" int NOT NULL,
    "ReferenceType" nvarchar
);
