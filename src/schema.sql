create table apiuser (userid text primary key, password text not null);
create table keyword (id serial primary key, keyword text not null, shortcode text not null, telcoid text not null);
create table whitelist (msisdn text primary key);
create table mo (id serial primary key, msisdn text not null, msg text not null, modate timestamp not null default now(), shortcode text not null,
    telcoid text not null, processed boolean not null default false, status text, mtstatus text);
create table mtlog (id serial primary key, msisdn text, msg text, shortcode text, telcoid text, keyid text, charge text, price text,
    moid text, mtid text, status text, logtime timestamp not null default now());
create table exceptionlog (id serial primary key, msisdn text, msg text, moid text, status text, logtime timestamp not null default now());
create table bulklog (id serial primary key, msisdn text, msg text, shortcode text, campaign text, dept text, keyword text, type text,
    priority text, groupid text, mtid text, status text, logtime timestamp not null default now());

insert into apiuser values ('mideno', 'mideno123');
insert into keyword (keyword, shortcode, telcoid) values ('INFO', '32123', '1');
insert into whitelist values ('60123456789');
insert into mo (msisdn, msg, shortcode, telcoid) values ('60123456789', 'INFO today', '32123', '1');
