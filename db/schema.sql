-- PrjPrinter's database. The T-SQL ISNULL that the program's queries use maps onto coalesce.
create function isnull(anyelement, anyelement) returns anyelement as 'select coalesce($1, $2)' language sql;

-- AllowDiffht: how far the five section heights may add up away from the paper height.
create table Options (optid int, optname varchar(50));
insert into Options (optname, optid) values ('AllowDiffht', 0);

create table Prnt_ProfileFor (PPF_Code varchar(10) primary key, PPF_Name varchar(50));
insert into Prnt_ProfileFor values ('S', 'Sales Bill'), ('P', 'Purchase Bill');

-- The columns each profile type offers: PPC_Type 0 for the header, 1 for the detail rows.
create table Prnt_Columns (PPC_ProfileFor varchar(10), PPC_Type int, PPC_QryID int default 0, PPC_FieldType varchar(20), PPC_ColumnName varchar(50));
insert into Prnt_Columns (PPC_ProfileFor, PPC_Type, PPC_FieldType, PPC_ColumnName) values
    ('S', 0, 'Field', 'BillNo'), ('S', 0, 'Field', 'BillDate'), ('S', 0, 'Field', 'CustomerName'), ('S', 0, 'Summary', 'NetAmount'),
    ('S', 1, 'Field', 'ItemName'), ('S', 1, 'Field', 'Qty'), ('S', 1, 'Field', 'Rate'), ('S', 1, 'Field', 'Amount'),
    ('P', 0, 'Field', 'BillNo'), ('P', 0, 'Field', 'BillDate'), ('P', 0, 'Field', 'SupplierName'), ('P', 0, 'Summary', 'NetAmount'),
    ('P', 1, 'Field', 'ItemName'), ('P', 1, 'Field', 'Qty'), ('P', 1, 'Field', 'Rate'), ('P', 1, 'Field', 'Amount');

create table Prnt_Header (
    PPH_ProfileID serial primary key,
    PPH_ProfileName varchar(100), PPH_ProfileFor varchar(10), PPH_OrderName varchar(50), PPH_GroupbyName varchar(50),
    PPH_PaperHeight real, PPH_PaperWidth real, PPH_PaperHeader real, PPH_PageHeader real, PPH_PageDetail real,
    PPH_PageFooter real, PPH_PaperFooter real, PPH_AckWidth real, PPH_AckHeight real,
    PPH_NoOfRows int, PPH_NoOfCopy int, PPH_Default int, PPH_Winprint int, PPH_PaperModel int, PPH_PrinterType int,
    PPH_PrinterName varchar(100), PPH_forward int, PPH_Backward int, PPH_linespace int, PPH_GroupbyTotal int,
    PPH_Active int, PPH_manualSpc int, PPH_Automail int, PPH_CopyTobottom int, PPH_CopySpace real, PPH_rawkind int,
    PPH_orientation varchar(1), PPH_Copydesc varchar(100), PPH_Scape int);

create table Prnt_Details (
    PPD_ID serial primary key,
    PPD_ProfileID int references Prnt_Header, PPD_FieldType varchar(20), PPD_Text varchar(200), PPD_Section int,
    PPD_Left int, PPD_Top int, PPD_Width int, PPD_Height int, PPD_ParentID int default 0, PPD_QryID int default 0,
    PPD_PrintMode int, PPD_BackColor int, PPD_BKimage bytea);
