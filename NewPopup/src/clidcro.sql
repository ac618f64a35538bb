-- Schema of clidcro.db, the database that SQLiteDataBase opens from the application-data folder
-- it names. DownlodeFileInstallation reads the download address (DWLD) of a CODE and OPID.
CREATE TABLE Bundle (
    CODE TEXT NOT NULL,
    OPID TEXT NOT NULL,
    DWLD TEXT NOT NULL
);
