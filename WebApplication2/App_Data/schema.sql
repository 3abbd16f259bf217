-- Database of the administration site, in T-SQL. The SQL Server stand-in (stubs/SqlServer) loads it,
-- batch by batch, when its database has no tables.
CREATE TABLE SystemUser (id int IDENTITY(1,1) PRIMARY KEY, UserName nvarchar(50) NOT NULL, PassWord nvarchar(50),
    Role nvarchar(100), Register datetime);
CREATE TABLE FinanceLogin (id int IDENTITY(1,1) PRIMARY KEY, Affairs int, AffairsType nvarchar(50), UserName nvarchar(50),
    DataAndTime datetime, ip nvarchar(50), webPage nvarchar(500), fromPage nvarchar(500), Remarks nvarchar(255));
CREATE TABLE AdvHost (id int IDENTITY(1,1) PRIMARY KEY, UserName nvarchar(50) NOT NULL, PassWord nvarchar(50), UserType int,
    Name nvarchar(50), Company nvarchar(100), Email nvarchar(100), qq nvarchar(50), tel nvarchar(50), fax nvarchar(50),
    Postal nvarchar(20), Address nvarchar(255), url nvarchar(255), CompanyExplain nvarchar(1000), RegDate datetime,
    Register datetime, Regip nvarchar(50), RegisterIp nvarchar(50), Remarks nvarchar(255), agent nvarchar(50),
    Commission int, Money float, Appearance int);
CREATE TABLE WebsiteHost (id int IDENTITY(1,1) PRIMARY KEY, UserName nvarchar(50) NOT NULL, PassWord nvarchar(50), UserType int,
    Name nvarchar(50), Email nvarchar(100), qq nvarchar(50), tel nvarchar(50), Bank nvarchar(100), BankName nvarchar(100),
    Cardnumber nvarchar(50), Postal nvarchar(20), Address nvarchar(255), RegDate datetime, Register datetime,
    Regip nvarchar(50), RegisterIp nvarchar(50), Remarks nvarchar(255), agent nvarchar(50), Money float, Appearance int);
CREATE TABLE Website (id int IDENTITY(1,1) PRIMARY KEY, UserName nvarchar(50), WebsiteName nvarchar(100), WebsiteType int,
    Star int, Alexa int, ThedayvisitIp int, ThedayvisitPv int, url nvarchar(255), Introduce nvarchar(1000), Appearance int);
CREATE TABLE AdvList (id int IDENTITY(1,1) PRIMARY KEY, AdvUserName nvarchar(50), AdvTitle nvarchar(100), AdvType int,
    Payperiod int, Advcatalog int, IsExamine int, AdvAppearance int, AcceptAppearance int, EndAdv tinyint,
    Bdata datetime, Edata datetime, AddData datetime, TotalMoney float, GotoMoney float, Unitprice float,
    BudgetMoney float, Commission int, Quantity int, Total int, ComputeExplain nvarchar(500), AdvIntroduce nvarchar(1000));
CREATE TABLE AdvCount (id int IDENTITY(1,1) PRIMARY KEY, AdvListId int, AdvDetailed int, IsTemp int, IsPayment int,
    Quantity int, ShowQuantity int, money float, AddTime datetime, WebUserName nvarchar(50));
CREATE TABLE AdvDetailed (id int IDENTITY(1,1) PRIMARY KEY, AdvListId int, Format int, width int, height int,
    AcceptAppearance int, AdvUserName nvarchar(50), AdvTitle nvarchar(100), url nvarchar(255), UrlParameter nvarchar(255),
    ImgAddress nvarchar(255), AddData datetime, IsMake bit);
CREATE TABLE ApplicationAdv (id int IDENTITY(1,1) PRIMARY KEY, WebUserName nvarchar(50), WebsiteId int, AdvListId int,
    Appearance int, Parameter nvarchar(255), RegData datetime, Remarks nvarchar(255), IsMake bit);
CREATE TABLE Template (id int IDENTITY(1,1) PRIMARY KEY, bh int, Title nvarchar(100), Template ntext,
    Remarks nvarchar(255), AddTime datetime);
CREATE TABLE News (id int IDENTITY(1,1) PRIMARY KEY, Title nvarchar(200), UserName nvarchar(50), ToUserName nvarchar(50),
    Appearance int, ToAffairs int, Affairs int, NewsType int, hits int, Contents ntext, AddTima datetime);
CREATE TABLE FinanceWeb (id int IDENTITY(1,1) PRIMARY KEY, AffairsType nvarchar(50), WebUserName nvarchar(50),
    AdvListAdvTitle nvarchar(100), AdvPeriod nvarchar(100), Remarks nvarchar(255), ClosebookMoney float, RewardMoney float,
    PayTotalMoney float, ProcedureMoney float, TaxMoney float, PayMoney float, Surplusamount float, AddTime datetime);
CREATE TABLE FinanceAdv (id int IDENTITY(1,1) PRIMARY KEY, AffairsType nvarchar(50), UserName nvarchar(50),
    OperationName nvarchar(50), Remarks nvarchar(255), Ip nvarchar(50), TotalEnter float, TotaGoto float,
    Commission float, Surplusamount float, AddTime datetime);
GO
-- Whole weeks from @dateinit to today.
CREATE PROCEDURE weeks @dateinit datetime AS RETURN DATEDIFF(day, @dateinit, GETDATE()) / 7
GO
-- The administrator: password "admin" as ADOHelper.Encrypt stores it (MD5, upper-case hex); role 0 opens every page.
INSERT INTO SystemUser (UserName, PassWord, Role, Register) VALUES ('admin', '21232F297A57A5A743894A0E4A801FC3', '0', GETDATE());
GO
