-- Foreign keys of the photo/video tables (60_fotos.sql) to other files' tables, under the names the
-- classes' CheckDataBaseRules look for (an area still holding videos cannot be deleted).
ALTER TABLE SIVPP_Videos DROP FOREIGN KEY IF EXISTS FK_SIVPP_Videos_SIVPP_Areas;
ALTER TABLE SIVPP_Videos ADD CONSTRAINT FK_SIVPP_Videos_SIVPP_Areas FOREIGN KEY (SIVPP_AreaId) REFERENCES SIVPP_Areas (Id);
