-- Sample product database: schema and seed in its plainest form. The data service turns this
-- script into the database file at its first use when the file is missing.
-- Enum numbers (Telvibex.Datamodel.Campus): TypeOfProperty Value=10, Number=20;
-- TypeOfCampusValue Double=10 (20 here: a text value); TypeOfImage Diagramm=20, ChartPropertyImageSvg=Svg=30;
-- TypeOfResistance Resistance=10, NotResistance=20; product State 1 = WasInProductionOrIsNew.
-- Without the "Plus" licence only products whose id is a multiple of 20 are usable (ids 20, 40, 60).

CREATE TABLE Producers (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME);
CREATE UNIQUE INDEX UIDX_Name ON Producers(Name);
CREATE TABLE Products (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Family TEXT, Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME,
  Producer_Id INTEGER NOT NULL REFERENCES Producers(Id));
CREATE TABLE PropertyGroups (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL, NameEn TEXT, IsChemikalienBestaendigkeitsGruppe BIT NOT NULL DEFAULT 0,
  Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME, ParentGroup_Id INTEGER REFERENCES PropertyGroups(Id));
CREATE UNIQUE INDEX UIDX_CampusPropGroup ON PropertyGroups(Name);
CREATE TABLE Properties (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL, NameEn TEXT, Unit TEXT, StandardTest TEXT, StandardTestEn TEXT, TypeOfProperty INT NOT NULL,
  Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME, PropertyGroup_Id INTEGER REFERENCES PropertyGroups(Id));
CREATE TABLE PropertyValues (Id INTEGER PRIMARY KEY AUTOINCREMENT, Value TEXT NOT NULL, ValueDry TEXT, ValueCond TEXT, TypeOfCampusValueDry INT NOT NULL, TypeOfCampusValueCond INT NOT NULL,
  Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME,
  Product_Id INTEGER NOT NULL REFERENCES Products(Id), Property_Id INTEGER NOT NULL REFERENCES Properties(Id));
CREATE TABLE PropertyConditions (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL, NameEn TEXT, Norm TEXT, Unit TEXT, Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME);
CREATE TABLE PropertyConditionValues (Id INTEGER PRIMARY KEY AUTOINCREMENT, Value TEXT NOT NULL, Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME,
  PropertyCondition_Id INTEGER NOT NULL REFERENCES PropertyConditions(Id));
CREATE TABLE PropertyValue_2_PropertyConditionValue (CampusPropertyValue_Id INTEGER NOT NULL REFERENCES PropertyValues(Id),
  CampusPropertyConditionValue_Id INTEGER NOT NULL REFERENCES PropertyConditionValues(Id), PRIMARY KEY (CampusPropertyValue_Id, CampusPropertyConditionValue_Id));
CREATE TABLE Media (Id INTEGER PRIMARY KEY AUTOINCREMENT, Medium TEXT NOT NULL, MediumEn TEXT, Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME,
  PropertyGroup_Id INTEGER NOT NULL REFERENCES PropertyGroups(Id));
CREATE TABLE MediaResistances (Id INTEGER PRIMARY KEY AUTOINCREMENT, TypeOfResistance INT NOT NULL, Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME,
  Medium_Id INTEGER NOT NULL REFERENCES Media(Id), Product_Id INTEGER NOT NULL REFERENCES Products(Id));
CREATE TABLE Images (Id INTEGER PRIMARY KEY AUTOINCREMENT, TypeOfImage INT NOT NULL, BinaryData BLOB, Description TEXT, DescriptionEn TEXT, Designation TEXT, DesignationEn TEXT,
  Created DATETIME, Kommentar TEXT, State INT NOT NULL DEFAULT 0, Updated DATETIME, Product_Id INTEGER NOT NULL REFERENCES Products(Id));

INSERT INTO Producers (Id, Name) VALUES (1, 'Acme Polymers'), (2, 'Beta Plast'), (3, 'Gamma Resins');

INSERT INTO Products (Id, Name, Family, Producer_Id, State) VALUES
  (1, 'Acmamid A30', 'PA', 1, 0),
  (2, 'Acmamid B50 GF30', 'PA', 1, 0),
  (3, 'Betalen P10', 'PP', 2, 1),
  (20, 'Betalen P20 T20', 'PP', 2, 0),
  (40, 'Gammacarb C1', 'PC', 3, 0),
  (41, 'Gammacarb C2 GF10', 'PC', 3, 0),
  (60, 'Acmamid A60 GF15', 'PA', 1, 0);

INSERT INTO PropertyGroups (Id, Name, NameEn, IsChemikalienBestaendigkeitsGruppe, ParentGroup_Id) VALUES
  (1, 'Mechanik', 'Mechanical', 0, NULL),
  (2, 'Zugversuch', 'Tensile test', 0, 1),
  (3, 'Physik', 'Physical', 0, NULL),
  (4, 'Chemikalienbeständigkeit', 'Chemical resistance', 1, NULL),
  (5, 'Säuren', 'Acids', 0, 4),
  (6, 'Brandverhalten', 'Burning behaviour', 0, NULL);

INSERT INTO Properties (Id, Name, NameEn, Unit, StandardTest, StandardTestEn, TypeOfProperty, PropertyGroup_Id) VALUES
  (1, 'Zugfestigkeit', 'Tensile strength', 'MPa', 'ISO 527', 'ISO 527', 20, 2),
  (2, 'Dichte', 'Density', 'g/cm³', 'ISO 1183', 'ISO 1183', 20, 3),
  (3, 'Bruchdehnung', 'Elongation at break', '%', 'ISO 527', 'ISO 527', 20, 2),
  (4, 'Brennbarkeit', 'Flammability', '-', 'UL 94', 'UL 94', 10, 6),
  (5, 'Wasseraufnahme', 'Water absorption', '%', 'ISO 62', 'ISO 62', 20, 3);

-- Value is the shown text "dry / conditioned"; ValueDry and ValueCond hold the two numbers.
INSERT INTO PropertyValues (Id, Value, ValueDry, ValueCond, TypeOfCampusValueDry, TypeOfCampusValueCond, Product_Id, Property_Id) VALUES
  (1, '80 / 55', '80', '55', 10, 10, 1, 1),
  (2, '1.14', '1.14', '1.14', 10, 10, 1, 2),
  (3, '>50 / >100', '>50', '>100', 10, 10, 1, 3),
  (4, '170 / 120', '170', '120', 10, 10, 2, 1),
  (5, '1.36', '1.36', '1.36', 10, 10, 2, 2),
  (6, '33', '33', '33', 10, 10, 3, 1),
  (7, '0.905', '0.905', '0.905', 10, 10, 3, 2),
  (8, '28', '28', '28', 10, 10, 20, 1),
  (9, '1.05', '1.05', '1.05', 10, 10, 20, 2),
  (10, '65', '65', '65', 10, 10, 40, 1),
  (11, '1.20', '1.20', '1.20', 10, 10, 40, 2),
  (12, '75', '75', '75', 10, 10, 41, 1),
  (13, '1.27', '1.27', '1.27', 10, 10, 41, 2),
  (14, '110 / 85', '110', '85', 10, 10, 60, 1),
  (15, '1.22', '1.22', '1.22', 10, 10, 60, 2),
  (16, 'HB', 'HB', 'HB', 20, 20, 1, 4),
  (17, 'V-0', 'V-0', 'V-0', 20, 20, 40, 4);

INSERT INTO PropertyConditions (Id, Name, NameEn, Norm, Unit) VALUES (1, 'Prüfgeschwindigkeit', 'Test speed', 'ISO 527', 'mm/min');
INSERT INTO PropertyConditionValues (Id, Value, PropertyCondition_Id) VALUES (1, '50', 1), (2, '5', 1);
INSERT INTO PropertyValue_2_PropertyConditionValue (CampusPropertyValue_Id, CampusPropertyConditionValue_Id) VALUES (1, 1), (4, 2);

INSERT INTO Media (Id, Medium, MediumEn, PropertyGroup_Id) VALUES (1, 'Salzsäure 10%', 'Hydrochloric acid 10%', 5);
INSERT INTO MediaResistances (Id, TypeOfResistance, Medium_Id, Product_Id) VALUES (1, 20, 1, 1), (2, 10, 1, 3);

INSERT INTO Images (Id, TypeOfImage, BinaryData, Description, DescriptionEn, Designation, DesignationEn, Product_Id) VALUES
  (1, 20, CAST('<svg xmlns="http://www.w3.org/2000/svg" width="10" height="10"><text>Spannung in MPa</text></svg>' AS BLOB),
     'Spannung-Dehnung', 'Stress-strain', 'Spannung-Dehnung 23°C', 'Stress-strain 23°C', 1),
  (2, 30, CAST('<svg xmlns="http://www.w3.org/2000/svg" width="10" height="10"><text>Spannung in MPa</text></svg>' AS BLOB),
     'Spannung-Dehnung', 'Stress-strain', 'Spannung-Dehnung 23°C', 'Stress-strain 23°C', 1),
  (3, 20, CAST('<svg xmlns="http://www.w3.org/2000/svg" width="10" height="10"><text>Spannung in MPa</text></svg>' AS BLOB),
     'Spannung-Dehnung', 'Stress-strain', 'Spannung-Dehnung 23°C', 'Stress-strain 23°C', 3),
  (4, 20, CAST('<svg xmlns="http://www.w3.org/2000/svg" width="10" height="10"><text>Viskosität in Pa s</text></svg>' AS BLOB),
     'Viskosität-Schergeschwindigkeit', 'Viscosity-shear rate', 'Viskosität 260°C', 'Viscosity 260°C', 40);
