-- 公文流转数据库（MariaDB，sql_mode=MSSQL，lower_case_table_names=1）
-- 每个 DMN 类一张表；Id 为主键，默认 uuid()。

create table Messages (
  Id varchar(64) not null default (uuid()) primary key,
  Title varchar(200), CreateTime datetime(6), FinishTime datetime(6), TimeLimit varchar(50),
  FinishTimeExpected datetime(6), IssuedBy varchar(64), Note varchar(2000), InitNode varchar(64),
  Status int not null default 0, IsTemplate int not null default 0, Type varchar(64), TypeKey varchar(64),
  Helper varchar(200), FromTemplate varchar(64), DataSourceID varchar(64),
  -- 查询语句使用的旧字段名
  MessageID varchar(64) as (Id) virtual, MessageTitle varchar(200) as (Title) virtual,
  MessageCreateTime datetime(6) as (CreateTime) virtual, MessageTypeKey varchar(64) as (TypeKey) virtual,
  MessageStatus int as (Status) virtual, MessageIssuedBy varchar(64) as (IssuedBy) virtual
);

create table Nodes (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), Code varchar(64), Name varchar(100), Status int not null default 0,
  Type int not null default 0, Description varchar(500), HandlerAddress varchar(200), HandlerBy varchar(64),
  InTime datetime(6), OutTime datetime(6), TimeLimit varchar(50), OutTimeExpected datetime(6),
  SendMode int not null default 0, EntrustBy varchar(64), ExpireProcess varchar(200), Comment varchar(500),
  ReportToManager int not null default 0, NodePass varchar(200), ModuleId varchar(64),
  HandlerID varchar(64) as (HandlerBy) virtual
);

create table NodePath (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeCode varchar(64), TargetNode varchar(64), Name varchar(100),
  Type int not null default 0, Status int not null default 0, FinishTime datetime(6), Target varchar(200),
  [Condition] varchar(500)
);

create table NodeCommand (
  Id varchar(64) not null default (uuid()) primary key,
  NodeId varchar(64), MessageId varchar(64), NodeCode varchar(64), Name varchar(100),
  No int not null default 0, Occur int not null default 0, Command varchar(500), CommandSave varchar(500),
  CommandView varchar(500), CommandRollback varchar(500), CommandRetake varchar(500),
  Result int not null default 0, ResultRollback int not null default 0, CreateTime datetime(6)
);

create table NodeAction (
  Id varchar(64) not null default (uuid()) primary key,
  NodeId varchar(64), MessageId varchar(64), NodeCode varchar(64), Name varchar(100),
  No int not null default 0, Occur int not null default 0, Command varchar(500), CommandRollback varchar(500),
  Result int not null default 0, ResultRollback int not null default 0, CreateTime datetime(6)
);

create table NodeLayout (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeCode varchar(64), X int not null default 0, Y int not null default 0
);

create table MessageHandle (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeCode varchar(64), UserId varchar(64), CreateTime datetime(6),
  Status int not null default 0, EntrustBy varchar(64)
);

create table LastOperate (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeFrom varchar(64), NodeTo varchar(64), CreateTime datetime(6),
  Status int not null default 0
);

create table WorkflowHistory (
  Id varchar(64) not null default (uuid()) primary key,
  MessageId varchar(64), NodeName varchar(100), NodeCode varchar(64), HandledBy varchar(64),
  HandledTime datetime(6), Note varchar(2000)
);

create table WorkflowEntrust (
  Id varchar(64) not null default (uuid()) primary key,
  TemplateId varchar(64), EntrustBy varchar(64), EntrustTo varchar(64), StartTime datetime(6), EndTime datetime(6)
);

create table WorkflowAttachment (
  Id varchar(64) not null default (uuid()) primary key,
  Name varchar(200), Extension varchar(20), Size int not null default 0, UploadTime datetime(6)
);

create table Find_Fields (
  Id varchar(64) not null default (uuid()) primary key,
  CommandId varchar(64), TableName varchar(100), Fields varchar(2000), Name varchar(100), Comment varchar(500)
);

-- 视图：精简的当前节点和下一节点
create view V_Nodes_Current as
  select MessageId, Code as CurrentNode, Name, HandlerBy, InTime as Intime, Status, Comment from Nodes;

create view V_Nodes_Next as
  select p.MessageId, p.NodeCode as CurrentNode, coalesce(nullif(p.Name, ''), n.Name) as Name, n.HandlerBy
  from NodePath p join Nodes n on n.MessageId = p.MessageId and n.Code = p.TargetNode;

delimiter //

-- 用户最近的节点：待办节点，否则最后处理的节点；其他代码原样返回
create function fun_GetCurrentNode(msgid varchar(64), node varchar(64), p_userid varchar(64)) returns varchar(64)
begin
  declare r varchar(64);
  if node = 'LZ_USER_RECENT_NODE' then
    set r = (select NodeCode from MessageHandle where MessageId = msgid and UserId = p_userid and Status = 0
             order by CreateTime desc limit 1);
  elseif node <> 'LZ_CURRENT_HANDLED_NODE' then
    return node;
  end if;
  return coalesce(r, (select NodeCode from WorkflowHistory where MessageId = msgid and HandledBy = p_userid
                      order by HandledTime desc limit 1), '');
end //

-- 用户在节点有待办
create function fun_AllowCommit(msgid varchar(64), node varchar(64), p_userid varchar(64)) returns int
begin
  return exists (select 1 from MessageHandle where MessageId = msgid and NodeCode = node and UserId = p_userid and Status = 0);
end //

-- 用户在节点有待办，且公文是从其他节点来到本节点的
create function fun_AllowRollback(msgid varchar(64), node varchar(64), p_userid varchar(64)) returns int
begin
  return fun_AllowCommit(msgid, node, p_userid)
    and exists (select 1 from LastOperate where MessageId = msgid and NodeTo = node and NodeFrom <> node);
end //

-- 用户最后一次从节点发出的是发送，目标还是待办且没有开始处理
create function fun_AllowRetake(msgid varchar(64), node varchar(64), p_userid varchar(64)) returns int
begin
  declare v_target varchar(64);
  declare opstatus int;
  select NodeTo, Status into v_target, opstatus from LastOperate where MessageId = msgid and NodeFrom = node
    order by CreateTime desc limit 1;
  return opstatus = 0
    and p_userid = (select HandledBy from WorkflowHistory where MessageId = msgid and NodeCode = node
                  order by HandledTime desc limit 1)
    and exists (select 1 from MessageHandle where MessageId = msgid and NodeCode = v_target and Status = 0)
    and exists (select 1 from Nodes where MessageId = msgid and Code = v_target and Status < 2);
end //

-- 检查发送：1 可以发送；1001 不是本步骤的处理人；1002 目标不是本节点的出口
create function fun_check_commit(msgid varchar(64), node varchar(64), targets varchar(2000), p_userid varchar(64), entrusting varchar(64)) returns int
begin
  if not fun_AllowCommit(msgid, node, p_userid) then
    return 1001;
  end if;
  if not exists (select 1 from NodePath where MessageId = msgid and NodeCode = node
                 and instr(targets, concat('|', TargetNode, '|')) > 0) then
    return 1002;
  end if;
  return 1;
end //

-- 检查退回：1 可以退回；1001 不是本步骤的处理人；1003 没有可退回的节点
create function fun_check_rollback(msgid varchar(64), node varchar(64), targets varchar(2000), p_userid varchar(64), entrusting varchar(64)) returns int
begin
  return if(not fun_AllowCommit(msgid, node, p_userid), 1001, if(fun_AllowRollback(msgid, node, p_userid), 1, 1003));
end //

-- 检查取回：1 可以取回；1004 已不能取回
create function fun_check_retake(msgid varchar(64), node varchar(64), targets varchar(2000), p_userid varchar(64), entrusting varchar(64)) returns int
begin
  return if(fun_AllowRetake(msgid, node, p_userid), 1, 1004);
end //

-- 从模板建立公文：复制模板的全部记录，开始节点交给建立人；模板不存在时不改变任何记录
create procedure dt_workflow_new(in msgid varchar(64), in tmpid varchar(64), in p_userid varchar(64), in p_note varchar(2000))
begin
  declare startnode varchar(64);
  select coalesce(nullif(InitNode, ''), (select Code from Nodes where MessageId = tmpid and Type = 0 limit 1)) into startnode
    from Messages where Id = tmpid and IsTemplate = 1;
  if startnode is not null then
    insert into Messages (Id, Title, CreateTime, TimeLimit, IssuedBy, Note, InitNode, Status, IsTemplate, Type, TypeKey, Helper, FromTemplate, DataSourceID)
      select msgid, Title, now(6), TimeLimit, p_userid, p_note, startnode, 0, 0, Type, TypeKey, Helper, tmpid, DataSourceID
      from Messages where Id = tmpid;
    insert into Nodes (MessageId, Code, Name, Status, Type, Description, HandlerAddress, HandlerBy, InTime, TimeLimit, SendMode,
                       EntrustBy, ExpireProcess, Comment, ReportToManager, NodePass, ModuleId)
      select msgid, Code, Name, 0, Type, Description, HandlerAddress, if(Code = startnode, p_userid, HandlerBy),
             if(Code = startnode, now(6), null), TimeLimit, SendMode, EntrustBy, ExpireProcess, Comment, ReportToManager, NodePass, ModuleId
      from Nodes where MessageId = tmpid;
    insert into NodePath (MessageId, NodeCode, TargetNode, Name, Type, Status, Target, [Condition])
      select msgid, NodeCode, TargetNode, Name, Type, 0, Target, [Condition] from NodePath where MessageId = tmpid;
    insert into NodeCommand (MessageId, NodeCode, Name, No, Occur, Command, CommandSave, CommandView, CommandRollback, CommandRetake, CreateTime)
      select msgid, NodeCode, Name, No, Occur, Command, CommandSave, CommandView, CommandRollback, CommandRetake, now(6)
      from NodeCommand where MessageId = tmpid;
    insert into NodeAction (MessageId, NodeCode, Name, No, Occur, Command, CommandRollback, CreateTime)
      select msgid, NodeCode, Name, No, Occur, Command, CommandRollback, now(6) from NodeAction where MessageId = tmpid;
    insert into NodeLayout (MessageId, NodeCode, X, Y) select msgid, NodeCode, X, Y from NodeLayout where MessageId = tmpid;
  end if;
  insert into MessageHandle (MessageId, NodeCode, UserId, CreateTime, Status)
    select Id, InitNode, p_userid, now(6), 0 from Messages where Id = msgid and FromTemplate = tmpid and startnode is not null;
end //

-- 发送：待办完成，节点已处理，记录历史和操作；结束节点结束公文，其他节点给处理人（或受托人）建待办
create procedure dt_workflow_commit(in msgid varchar(64), in node varchar(64), in p_target varchar(64), in p_userid varchar(64))
begin
  declare ttype int;
  declare handler varchar(64);
  declare entrustto varchar(64);
  update MessageHandle set Status = 1 where MessageId = msgid and NodeCode = node and UserId = p_userid and Status = 0;
  update Nodes set Status = 3, OutTime = now(6) where MessageId = msgid and Code = node;
  insert into WorkflowHistory (MessageId, NodeName, NodeCode, HandledBy, HandledTime)
    select msgid, Name, Code, p_userid, now(6) from Nodes where MessageId = msgid and Code = node;
  insert into LastOperate (MessageId, NodeFrom, NodeTo, CreateTime, Status) values (msgid, node, p_target, now(6), 0);
  update Nodes set Status = 0, InTime = now(6) where MessageId = msgid and Code = p_target;
  select Type, HandlerBy into ttype, handler from Nodes where MessageId = msgid and Code = p_target;
  if ttype = 2 then
    update Messages set Status = 4, FinishTime = now(6) where Id = msgid;
  else
    set entrustto = (select e.EntrustTo from WorkflowEntrust e join Messages m on m.FromTemplate = e.TemplateId
                     where m.Id = msgid and e.EntrustBy = handler and now() between e.StartTime and e.EndTime limit 1);
    insert into MessageHandle (MessageId, NodeCode, UserId, CreateTime, Status, EntrustBy)
      values (msgid, p_target, coalesce(entrustto, handler), now(6), 0, if(entrustto is null, null, handler));
  end if;
  select 1;
end //

-- 暂存：用户在节点有待办时，节点为处理中，选中的路径状态为1
create procedure dt_workflow_tempsave(in msgid varchar(64), in node varchar(64), in p_target varchar(64), in p_userid varchar(64))
begin
  declare allowed int default fun_AllowCommit(msgid, node, p_userid);
  update NodePath set Status = (TargetNode = p_target) where MessageId = msgid and NodeCode = node and allowed;
  update Nodes set Status = 2 where MessageId = msgid and Code = node and allowed;
end //

-- 退回：目标默认为来源节点；目标节点交给最后处理它的人
create procedure dt_workflow_rollback(in msgid varchar(64), in node varchar(64), in p_target varchar(64), in p_userid varchar(64), in p_note varchar(2000))
begin
  if coalesce(p_target, '') = '' then
    set p_target = (select NodeFrom from LastOperate where MessageId = msgid and NodeTo = node order by CreateTime desc limit 1);
  end if;
  update MessageHandle set Status = 1 where MessageId = msgid and NodeCode = node and UserId = p_userid and Status = 0;
  insert into WorkflowHistory (MessageId, NodeName, NodeCode, HandledBy, HandledTime, Note)
    select msgid, Name, Code, p_userid, now(6), p_note from Nodes where MessageId = msgid and Code = node;
  insert into LastOperate (MessageId, NodeFrom, NodeTo, CreateTime, Status) values (msgid, node, p_target, now(6), 1);
  update Nodes set Status = 1, InTime = now(6) where MessageId = msgid and Code = p_target;
  insert into MessageHandle (MessageId, NodeCode, UserId, CreateTime, Status)
    select msgid, p_target, HandledBy, now(6), 0 from WorkflowHistory where MessageId = msgid and NodeCode = p_target
    order by HandledTime desc limit 1;
  update Messages set Status = 1 where Id = msgid;
end //

-- 取回：删除目标的待办和那条操作记录，用户在节点的待办恢复
create procedure dt_workflow_retake(in msgid varchar(64), in node varchar(64), in p_userid varchar(64), in entrusting varchar(64))
begin
  declare lastid varchar(64);
  declare v_target varchar(64);
  if fun_AllowRetake(msgid, node, p_userid) then
    select Id, NodeTo into lastid, v_target from LastOperate where MessageId = msgid and NodeFrom = node
      order by CreateTime desc limit 1;
    delete from MessageHandle where MessageId = msgid and NodeCode = v_target and Status = 0;
    delete from LastOperate where Id = lastid;
    update MessageHandle set Status = 0 where MessageId = msgid and NodeCode = node and UserId = p_userid
      order by CreateTime desc limit 1;
  end if;
end //

create procedure dt_delsel_LastOperate(in idlist varchar(8000))
begin
  delete from LastOperate where find_in_set(Id, idlist);
end //

create procedure dt_delsel_MessageHandle(in idlist varchar(8000))
begin
  delete from MessageHandle where find_in_set(Id, idlist);
end //

create procedure dt_delsel_Messages(in idlist varchar(8000))
begin
  delete from Messages where find_in_set(Id, idlist);
end //

create procedure dt_delsel_NodeAction(in idlist varchar(8000))
begin
  delete from NodeAction where find_in_set(Id, idlist);
end //

create procedure dt_delsel_NodeCommand(in idlist varchar(8000))
begin
  delete from NodeCommand where find_in_set(Id, idlist);
end //

create procedure dt_delsel_NodeLayout(in idlist varchar(8000))
begin
  delete from NodeLayout where find_in_set(Id, idlist);
end //

create procedure dt_delsel_NodePath(in idlist varchar(8000))
begin
  delete from NodePath where find_in_set(Id, idlist);
end //

create procedure dt_delsel_Nodes(in idlist varchar(8000))
begin
  delete from Nodes where find_in_set(Id, idlist);
end //

create procedure dt_delsel_WorkflowAttachment(in idlist varchar(8000))
begin
  delete from WorkflowAttachment where find_in_set(Id, idlist);
end //

create procedure dt_delsel_WorkflowEntrust(in idlist varchar(8000))
begin
  delete from WorkflowEntrust where find_in_set(Id, idlist);
end //

create procedure dt_delsel_WorkflowHistory(in idlist varchar(8000))
begin
  delete from WorkflowHistory where find_in_set(Id, idlist);
end //

-- 未发送的公文：用户（null 为所有用户）发出、从未发送过的公文
create procedure dt_message_unsend(in p_issuedby varchar(64), in p_key varchar(200))
begin
  select * from Messages m where IsTemplate = 0 and (p_issuedby is null or IssuedBy = p_issuedby)
    and (p_key is null or Title like concat('%', p_key, '%'))
    and not exists (select 1 from LastOperate where MessageId = m.Id and Status = 0)
  order by CreateTime desc;
end //

-- 待办：用户有待办的公文和待办的节点；p_orderby 为 Messages 的字段名，否则按时间倒序
create procedure dt_message_nohandled(in p_emplid varchar(64), in p_orderby varchar(64), in p_key varchar(200))
begin
  declare v_order varchar(64) default (select column_name from information_schema.columns
    where table_schema = database() and table_name = 'messages' and column_name = p_orderby);
  execute immediate concat('select m.*, h.NodeCode from Messages m join MessageHandle h on h.MessageId = m.Id ',
    'where h.UserId = ? and h.Status = 0 and (? is null or m.Title like concat(''%'', ?, ''%'')) order by ',
    coalesce(concat('m.[', v_order, ']'), 'm.CreateTime desc')) using p_emplid, p_key, p_key;
end //

-- 按发送人：用户发出的公文，p_status 小于 0 时不限状态
create procedure dt_message_sender(in p_issuedby varchar(64), in p_status int, in p_key varchar(200))
begin
  select * from Messages where IsTemplate = 0 and IssuedBy = p_issuedby and (p_status < 0 or Status = p_status)
    and (p_key is null or Title like concat('%', p_key, '%'))
  order by CreateTime desc;
end //

-- 已办：用户处理过的公文
create procedure dt_message_handled(in p_userid varchar(64), in p_key varchar(200))
begin
  select * from Messages m where exists (select 1 from WorkflowHistory where MessageId = m.Id and HandledBy = p_userid)
    and (p_key is null or Title like concat('%', p_key, '%'))
  order by CreateTime desc;
end //

-- 查询：条件同 SRVWorkflow.Search，null 或空串不限；p_orgids 为逗号分开、尾数为0的组织编码，
-- 发文人编码以其中一个去掉尾部的0开头
create procedure dt_message_search(in p_orgids varchar(2000), in p_emplid varchar(64), in p_keyword varchar(200),
  in p_typekey varchar(64), in p_status int, in p_dt1 datetime(6), in p_dt2 datetime(6), in p_handler varchar(64))
begin
  with recursive orgs(code, rest) as (
    select substring_index(p_orgids, ',', 1), substring(p_orgids, length(substring_index(p_orgids, ',', 1)) + 2)
    union all
    select substring_index(rest, ',', 1), substring(rest, length(substring_index(rest, ',', 1)) + 2) from orgs where rest <> ''
  )
  select * from Messages m where IsTemplate = 0
    and (coalesce(p_orgids, '') = '' or exists (select 1 from orgs where m.IssuedBy like concat(trim(trailing '0' from trim(code)), '%')))
    and (coalesce(p_emplid, '') = '' or m.IssuedBy = p_emplid
         or exists (select 1 from Nodes where MessageId = m.Id and (HandlerBy = p_emplid or EntrustBy = p_emplid)))
    and (coalesce(p_keyword, '') = '' or Title like concat('%', p_keyword, '%'))
    and (coalesce(p_typekey, '') = '' or TypeKey = p_typekey)
    and (coalesce(p_status, 0) <= 0 or Status = p_status)
    and (p_dt1 is null or CreateTime >= p_dt1) and (p_dt2 is null or CreateTime <= p_dt2)
    and (coalesce(p_handler, '') = '' or exists (select 1 from MessageHandle where MessageId = m.Id and UserId = p_handler))
  order by CreateTime desc;
end //

delimiter ;
