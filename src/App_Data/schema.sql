-- Tables and seed rows of the application, run by the SQL Server stand-in when its database file is new.
create table sy_usr (af_row_id text primary key, user_id text, user_password text, role_id text, custodian_id text);
create table sy_role_obj (af_row_id text primary key, role_id text, object_id text, right_name text);
create table sy_obj (af_row_id text primary key, object_id text, object_name text, object_table text, display_field text, owner_id text);
create table sy_pgs (af_row_id text primary key, page_set_id text, page_set_name text, object_id text, small_icon text, large_icon text);
create table sy_pg (af_row_id text primary key, page_id text, page_set_id text, page_table_name text, object_id text, page_desc text);
create table sy_pg_ctr (af_row_id text primary key, page_id text, control_id text, control_name text, control_attrib_type text, is_mandatory text);
create table sy_mnu (af_row_id text primary key, menu_name text, page_set_id text, edit_page text);
create table sy_report_sql (af_row_id text primary key, report_base_id text, report_base_name text, report_base_desc text, report_base_sql text,
    report_base_param text, primary_object_id text, owner_id text, created_at text, created_by text);
create table sy_var (af_row_id text primary key, sy_var_name text, sy_var_type text, sy_var_value text, sy_var_defaultvalue text);
create table sy_app_var (af_row_id text primary key, app_var_name text, app_var_value text);
create table sy_notes (af_row_id text primary key, record_id text, note_text text, created_by text, created_at text);

-- admin sees every row; ann owns rows; carl looks after ann; dave has no rights
insert into sy_usr values ('u_admin', 'admin', 'admin', 'admin', '');
insert into sy_usr values ('u_ann', 'ann', 'ann', 'user', 'u_carl');
insert into sy_usr values ('u_carl', 'carl', 'carl', 'user', '');
insert into sy_usr values ('u_dave', 'dave', 'dave', 'norights', '');

insert into sy_role_obj values ('ro1', 'admin', '90', 'read');
insert into sy_role_obj values ('ro2', 'admin', '91', 'read');
insert into sy_role_obj values ('ro3', 'admin', '92', 'read');
insert into sy_role_obj values ('ro4', 'admin', '90', 'change_owner');
insert into sy_role_obj values ('ro5', 'user', '90', 'read');
insert into sy_role_obj values ('ro6', 'user', '91', 'read');

insert into sy_obj values ('o_report', '90', 'Report Queries', 'sy_report_sql', 'report_base_name', 'u_admin');
insert into sy_obj values ('o_obj', '91', 'Objects', 'sy_obj', 'object_name', 'u_ann');
insert into sy_obj values ('o_usr', '92', 'Users', 'sy_usr', 'user_id', 'u_admin');

insert into sy_pgs values ('ps_report_sql', 'ps_report_sql', 'Query for Report', '90', 'Images/report_small.gif', 'Images/report_large.gif');
insert into sy_pg values ('pg_report_sql', 'p_sy_report_sql', 'ps_report_sql', 'sy_report_sql', '90',
    'Write the select statement behind a report. Parameters look like [name][table.field]=value.');
insert into sy_pg_ctr values ('c01', 'pg_report_sql', 'af_row_id', 'Row Id', 'TX', '0');
insert into sy_pg_ctr values ('c02', 'pg_report_sql', 'report_base_id', 'Report Id', 'NU', '1');
insert into sy_pg_ctr values ('c03', 'pg_report_sql', 'report_base_name', 'Report Name', 'TX', '1');
insert into sy_pg_ctr values ('c04', 'pg_report_sql', 'report_base_desc', 'Description', 'TX', '0');
insert into sy_pg_ctr values ('c05', 'pg_report_sql', 'report_base_sql', 'Query', 'TX', '1');
insert into sy_pg_ctr values ('c06', 'pg_report_sql', 'report_base_param', 'Parameters', 'TX', '0');
insert into sy_pg_ctr values ('c07', 'pg_report_sql', 'primary_object_id', 'Primary Object', 'TX', '0');
insert into sy_pg_ctr values ('c08', 'pg_report_sql', 'owner_id', 'Owner', 'TX', '1');
insert into sy_pg_ctr values ('c09', 'pg_report_sql', 'created_at', 'Created At', 'DT', '0');
insert into sy_pg_ctr values ('c10', 'pg_report_sql', 'created_by', 'Created By', 'TX', '0');

insert into sy_mnu values ('mnu_report_sql', 'Query for Report', 'ps_report_sql', 'Default2.aspx');

insert into sy_report_sql values ('r1', '1', 'All objects', 'Every object', 'select * from sy_obj', '', 'o_obj', 'u_ann', '2026-01-05 10:00:00', 'u_ann');
insert into sy_report_sql values ('r2', '2', 'Admin users', 'Users of the admin role', 'select * from sy_usr where role_id = ''admin''', '', 'o_usr', 'u_admin', '2026-01-06 10:00:00', 'u_admin');
insert into sy_notes values ('n1', 'r1', 'First draft of the objects report.', 'u_ann', '2026-01-05 10:05:00');
insert into sy_notes values ('n2', 'r1', 'Checked against the object list.', 'u_admin', '2026-01-07 09:00:00');

insert into sy_var values ('v1', 'company', 'CO', 'Acme', 'Default Co');
insert into sy_var values ('v2', 'user_count', 'DQ', 'select count(*) from sy_usr', '');
insert into sy_app_var values ('a1', 'region', 'North');
