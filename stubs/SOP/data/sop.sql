-- Sample data of the SOP stand-in: the tables and columns that the program and the stand-in read.
CREATE TABLE USERS (USERNAME TEXT, PASSWORD TEXT);
CREATE TABLE FOLDER (FLD_ID TEXT, VISIBLE_ID TEXT, LOCATION TEXT, DESCRIPT TEXT, CREATEDATE TEXT, CREATETIME TEXT,
  CHANGEDATE TEXT, CHANGETIME TEXT, ORG_STE_ID TEXT, ORG_STE_NM TEXT, USR_STE_ID TEXT, USR_STE_NM TEXT, DELETED INTEGER);
CREATE TABLE XDOC (DOC_ID TEXT, FLD_ID TEXT, DOCTYPE TEXT, TEMPLATEID TEXT, LOCATION TEXT, DESCRIPT TEXT, SOURCE TEXT,
  CREATEDATE TEXT, CREATETIME TEXT, CHANGEDATE TEXT, CHANGETIME TEXT, PXERR TEXT, PXPERMM TEXT, PYERR TEXT, PYPERMM TEXT,
  MAG_POWER TEXT, DELETED INTEGER);
CREATE TABLE MED01 (FLD_ID TEXT, FIRST_NAME TEXT, LAST_NAME TEXT, BIRTHDATE DATE, SEX TEXT);
CREATE TABLE FORMDEF (TEMPLATEID TEXT, TABLENAME TEXT);
CREATE TABLE BRALATRACONSENTF2010070310581910 (FLD_ID TEXT, DOC_ID TEXT, FFIRSTNAME TEXT, FLASTNAME TEXT, BIRTHDATE DATE, SEX TEXT);

INSERT INTO USERS VALUES ('DATA', 'sop');

INSERT INTO FOLDER VALUES
  ('F0001', '1001', 'A0001', 'Patient record', '20240315', '10:30:15 AM', '20240316', '11:00:00 AM', 'S1', 'North clinic', 'U1', 'Front desk', 0),
  ('F0002', '1002', 'A0002', 'Consent', '20240401', '09:15:00 AM', '', '', '', '', 'U2', 'Back office', 0),
  ('F0003', '1003', 'A0003', 'Brown,Alice', '', '', '', '', 'S3', 'South clinic', '', '', 0),
  ('F0004', '1004', 'A0004', 'Removed,Folder', '', '', '', '', '', '', '', '', 1);

INSERT INTO XDOC VALUES
  ('D0001', 'F0001', 'MED01', '', '', 'Demographics', '', '20240315', '10:30:15 AM', '', '', '', '', '', '', '0', 0),
  ('D0002', 'F0001', 'image', '', 'A0001/xray.png', 'Chest X-ray', 'scanner', '20240315', '10:31:00 AM', '20240316', '08:00:00 AM', '1', '0.25', '1', '0.25', '1', 0),
  ('D0003', 'F0002', 'SOFORM01', 'T-CONSENT', '', 'Consent form', '', '20240401', '09:16:00 AM', '', '', '', '', '', '', '0', 0),
  ('D0004', 'F0002', 'report', '', 'A0002/report.doc', 'Surgery report', '', '20240402', '14:05:00 PM', '', '', '', '', '', '', '0', 0),
  ('D0005', 'F0002', 'note', '', 'A0002/NOTE0005', 'Follow-up notes.txt', '', '20240403', '08:45:00 AM', '', '', '', '', '', '', '0', 0),
  ('D0006', 'F0003', 'report', '', 'A0003/lost.pdf', 'Lost letter', '', '20240501', '12:00:00 PM', '', '', '', '', '', '', '0', 0),
  ('D0007', 'F0002', 'note', '', 'A0002/NOTE0005', '', 'letter.txt', '00000000', '', '', '', '', '', '', '', '0', 0);

INSERT INTO MED01 VALUES ('F0001', 'Jane', 'Doe', '1980-05-17', 'f');
INSERT INTO FORMDEF VALUES ('T-CONSENT', 'BRALATRACONSENTF2010070310581910');
INSERT INTO BRALATRACONSENTF2010070310581910 VALUES ('F0002', 'D0003', 'Bob', 'Stone', '1975-01-02', 'm');
