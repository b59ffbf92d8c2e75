-- The table that DatabaseServiceManager reads to tell that the database answers: one row with the
-- count of user interface metadata versions.
create table if not exists UIMetadataVersion (VersionCount integer not null);
insert into UIMetadataVersion (VersionCount) select 1 where not exists (select 1 from UIMetadataVersion);
