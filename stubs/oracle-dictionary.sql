-- Stand-in for Oracle's data dictionary: the views of it that the reorganization reads, over MariaDB's
-- information_schema; a schema (OWNER) is a database.
CREATE OR REPLACE VIEW ALL_TABLES AS SELECT TABLE_SCHEMA AS OWNER, TABLE_NAME FROM information_schema.TABLES WHERE TABLE_TYPE = 'BASE TABLE';
CREATE OR REPLACE VIEW ALL_VIEWS AS SELECT TABLE_SCHEMA AS OWNER, TABLE_NAME AS VIEW_NAME FROM information_schema.VIEWS;
CREATE OR REPLACE VIEW ALL_TAB_COLUMNS AS SELECT TABLE_SCHEMA AS OWNER, TABLE_NAME, COLUMN_NAME FROM information_schema.COLUMNS;
