/* Video.fdb (alias dbImageVideo): a patient's videos. Created by 003_DataBase/start-db.sh with DEFAULT CHARACTER SET
   WIN1252 COLLATION WIN_PTBR. Video.Inserir numbers id_video itself (max + 1). */
CREATE TABLE VIDEO (
    ID_VIDEO    INTEGER NOT NULL PRIMARY KEY,
    ID_PACIENTE INTEGER NOT NULL,
    ID_IMAGEM   INTEGER,
    FILME       BLOB SUB_TYPE 0,
    AMOSTRA     BLOB SUB_TYPE 0,
    DATA        DATE,
    FORMATO     VARCHAR(20),
    DESCRICAO   VARCHAR(200),
    INFO        VARCHAR(200));
COMMIT;
