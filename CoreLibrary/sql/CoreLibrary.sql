-- CoreLibrary database: the tables and the stored procedures that CoreLibrary calls.
-- Parameter names are the ones the C# code sends.

CREATE TABLE APILog (
    ID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NOT NULL,
    CompanyID int NOT NULL,
    APPName nvarchar(100) NULL,
    Platform nvarchar(100) NULL,
    Method nvarchar(200) NULL,
    Entity nvarchar(200) NULL,
    EntityID nvarchar(100) NULL,
    Notes nvarchar(max) NULL,
    CSVParams nvarchar(max) NULL,
    IPAddress nvarchar(100) NULL,
    Date datetime NOT NULL DEFAULT GETDATE()
);
GO

CREATE TABLE Settings (
    SettingID nvarchar(100) NOT NULL,
    UserID int NOT NULL,
    CompanyID int NOT NULL,
    GroupName nvarchar(100) NOT NULL,
    Value nvarchar(max) NULL,
    Value1 nvarchar(max) NULL,
    Value2 nvarchar(max) NULL,
    Value3 nvarchar(max) NULL,
    ToDevice bit NOT NULL DEFAULT 0,
    DealerID int NOT NULL DEFAULT 0,
    PRIMARY KEY (SettingID, UserID, CompanyID, GroupName)
);
GO

CREATE TABLE Servers (
    ID int IDENTITY(1,1) PRIMARY KEY,
    IPs nvarchar(1000) NOT NULL
);
GO

CREATE TABLE Applications (
    ID int IDENTITY(1,1) PRIMARY KEY,
    ServerID int NOT NULL REFERENCES Servers(ID),
    ApplicationID int NOT NULL,
    Version nvarchar(50) NULL,
    Date datetime NOT NULL DEFAULT GETDATE()
);
GO

CREATE TABLE ConnectionStrings (
    ConnectionKey nvarchar(100) NOT NULL,
    ApplicationID int NOT NULL,
    ConnectionString nvarchar(max) NOT NULL,
    PRIMARY KEY (ConnectionKey, ApplicationID)
);
GO

-- License holds the licence encrypted as Encryption.GetKeyPair sends it.
CREATE TABLE KeyPairs (
    DBSource nvarchar(200) NOT NULL,
    DBName nvarchar(200) NOT NULL,
    License nvarchar(500) NOT NULL,
    ApplicationID int NOT NULL,
    KeyPair nvarchar(max) NOT NULL
);
GO

CREATE PROCEDURE APILog_Insert
    @UserID int, @CompanyID int, @APPName nvarchar(100), @Platform nvarchar(100),
    @Method nvarchar(200), @Entity nvarchar(200), @EntityID nvarchar(100),
    @Notes nvarchar(max), @CSVParams nvarchar(max), @IPAddress nvarchar(100)
AS
    INSERT INTO APILog (UserID, CompanyID, APPName, Platform, Method, Entity, EntityID, Notes, CSVParams, IPAddress)
    VALUES (@UserID, @CompanyID, @APPName, @Platform, @Method, @Entity, @EntityID, @Notes, @CSVParams, @IPAddress);
GO

CREATE PROCEDURE Settings_UPDATE
    @SettingID nvarchar(100), @UserID int, @CompanyID int, @GroupName nvarchar(100),
    @Value nvarchar(max), @Value1 nvarchar(max), @Value2 nvarchar(max), @Value3 nvarchar(max), @ToDevice bit
AS
    UPDATE Settings SET Value = @Value, Value1 = @Value1, Value2 = @Value2, Value3 = @Value3, ToDevice = @ToDevice
    WHERE SettingID = @SettingID AND UserID = @UserID AND CompanyID = @CompanyID AND GroupName = @GroupName;
    IF @@ROWCOUNT = 0
        INSERT INTO Settings (SettingID, UserID, CompanyID, GroupName, Value, Value1, Value2, Value3, ToDevice)
        VALUES (@SettingID, @UserID, @CompanyID, @GroupName, @Value, @Value1, @Value2, @Value3, @ToDevice);
GO

CREATE PROCEDURE Settings_GET
    @ApplicationUser int, @CompanyID int, @UserID int, @SettingID nvarchar(100), @GroupName nvarchar(100), @DealerID int
AS
    SELECT SettingID, UserID, CompanyID, GroupName, Value, Value1, Value2, Value3, DealerID
    FROM Settings
    WHERE SettingID = @SettingID AND UserID = @UserID AND CompanyID = @CompanyID AND GroupName = @GroupName;
GO

CREATE PROCEDURE Applications_REGISTER
    @ApplicationID int, @Version nvarchar(50), @IPs nvarchar(1000), @ServerRequired bit
AS
    DECLARE @ServerID int = (SELECT TOP 1 ID FROM Servers WHERE IPs = @IPs);
    IF @ServerID IS NULL
    BEGIN
        IF @ServerRequired = 1
        BEGIN
            SELECT ServerID, ID FROM Applications WHERE 1 = 0;
            RETURN;
        END
        INSERT INTO Servers (IPs) VALUES (@IPs);
        SET @ServerID = SCOPE_IDENTITY();
    END
    INSERT INTO Applications (ServerID, ApplicationID, Version) VALUES (@ServerID, @ApplicationID, @Version);
    SELECT @ServerID AS ServerID, CAST(SCOPE_IDENTITY() AS int) AS ID;
GO

CREATE PROCEDURE ConnectionStrings_GET
    @ConnectionKey nvarchar(100), @PassPhrase nvarchar(100), @ApplicationID int
AS
    SELECT ConnectionString FROM ConnectionStrings
    WHERE ConnectionKey = @ConnectionKey AND ApplicationID = @ApplicationID;
GO

CREATE PROCEDURE ConnectionStrings_GETKEYPAIR
    @DBSource nvarchar(200), @DBName nvarchar(200), @License nvarchar(500), @ServerIPs nvarchar(1000), @ApplicationID int
AS
    SELECT KeyPair FROM KeyPairs
    WHERE DBSource = @DBSource AND DBName = @DBName AND License = @License AND ApplicationID = @ApplicationID;
GO
