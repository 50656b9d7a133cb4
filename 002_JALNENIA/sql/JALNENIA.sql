-- 公文流转数据库（MariaDB，sql_mode=MSSQL，lower_case_table_names=1）
-- 每个 DMN 类一张表；Id 为主键，默认 uuid()。

create table Messages (
  Id varchar(64) not null default (uuid()) primary key,
  Title varchar(200), CreateTime datetime, FinishTime datetime, TimeLimit varchar(50),
  FinishTimeExpected datetime, IssuedBy varchar(64), Note varchar(2000), InitNode varchar(64),
  Status int not null default 0, IsTemplate int not null default 0, Type varchar(64), TypeKey varchar(64),
  Helper varchar(200), FromTemplate varchar(64), DataSourceID varchar(64)
);

create table Nodes (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), Code varchar(64), Name varchar(100), Status int not null default 0,
  Type int not null default 0, Description varchar(500), HandlerAddress varchar(200), HandlerBy varchar(64),
  InTime datetime, OutTime datetime, TimeLimit varchar(50), OutTimeExpected datetime,
  SendMode int not null default 0, EntrustBy varchar(64), ExpireProcess varchar(200), Comment varchar(500),
  ReportToManager int not null default 0, NodePass varchar(200), ModuleId varchar(64)
);

create table NodePath (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeCode varchar(64), TargetNode varchar(64), Name varchar(100),
  Type int not null default 0, Status int not null default 0, FinishTime datetime, Target varchar(200),
  [Condition] varchar(500)
);

create table NodeCommand (
  Id varchar(64) not null default (uuid()) primary key,
  NodeId varchar(64), MessageId varchar(64), NodeCode varchar(64), Name varchar(100),
  No int not null default 0, Occur int not null default 0, Command varchar(500), CommandSave varchar(500),
  CommandView varchar(500), CommandRollback varchar(500), CommandRetake varchar(500),
  Result int not null default 0, ResultRollback int not null default 0, CreateTime datetime
);

create table NodeAction (
  Id varchar(64) not null default (uuid()) primary key,
  NodeId varchar(64), MessageId varchar(64), NodeCode varchar(64), Name varchar(100),
  No int not null default 0, Occur int not null default 0, Command varchar(500), CommandRollback varchar(500),
  Result int not null default 0, ResultRollback int not null default 0, CreateTime datetime
);

create table NodeLayout (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeCode varchar(64), X int not null default 0, Y int not null default 0
);

create table MessageHandle (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeCode varchar(64), UserId varchar(64), CreateTime datetime,
  Status int not null default 0, EntrustBy varchar(64)
);

create table LastOperate (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeFrom varchar(64), NodeTo varchar(64), CreateTime datetime,
  Status int not null default 0
);

create table WorkflowHistory (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeName varchar(100), NodeCode varchar(64), HandledBy varchar(64),
  HandledTime datetime, Note varchar(2000)
);

create table WorkflowEntrust (
  Id varchar(64) not null default (uuid()) primary key,
  TemplateId varchar(64), EntrustBy varchar(64), EntrustTo varchar(64), StartTime datetime, EndTime datetime
);

create table WorkflowAttachment (
  Id varchar(64) not null default (uuid()) primary key,
  Name varchar(200), Extension varchar(20), Size int not null default 0, UploadTime datetime
);

create table Find_Fields (
  Id varchar(64) not null default (uuid()) primary key,
  CommandId varchar(64), TableName varchar(100), Fields varchar(2000), Name varchar(100), Comment varchar(500)
);
