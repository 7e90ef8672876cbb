-- Stone pages, certificates and the partner CSV feed: the functions and procedures they call.

-- Each call of the CSV feed (Quatalor/QuatalorStcok.aspx), with the user name and the password as sent.
CREATE TABLE CSV_LOG (SRNO BIGINT AUTO_INCREMENT PRIMARY KEY, USER_NAME VARCHAR(200), PASSWORD VARCHAR(500),
  LOG_DATE DATETIME DEFAULT CURRENT_TIMESTAMP);

DELIMITER //

-- The master's name (DESCRIPTION) of a parameter's code, e.g. ('SHAPE','BR') -> 'ROUND'; the code itself when
-- the master has no such row.
CREATE FUNCTION GET_CATEGORY(TYPE VARCHAR(50), CATEGORY VARCHAR(100)) RETURNS VARCHAR(300)
  RETURN COALESCE((SELECT C.DESCRIPTION FROM CATEGORY_MAS C WHERE C.TYPE = TYPE AND C.CATEGORY = CATEGORY
                   ORDER BY C.SRNO LIMIT 1), CATEGORY)//

-- The master's tooltip of a parameter's code (falls back to its name, then to the code).
CREATE FUNCTION GET_SHAPE_TOOLTIP(TYPE VARCHAR(50), CATEGORY VARCHAR(100)) RETURNS VARCHAR(300)
  RETURN COALESCE((SELECT COALESCE(NULLIF(C.TOOLTIP, ''), C.DESCRIPTION) FROM CATEGORY_MAS C
                   WHERE C.TYPE = TYPE AND C.CATEGORY = CATEGORY ORDER BY C.SRNO LIMIT 1), CATEGORY)//

-- Available stones like the given one: same shape, colour and clarity, weight within 10 %, nearest weight first.
CREATE PROCEDURE SIMILAR_STONE(IN PACKET_NO VARCHAR(64))
BEGIN
  SELECT S.PACKET_NO, S.SHAPE, S.CTS, S.COLOR, S.PURITY, S.CUT, S.POLISH, S.SYMM, S.FLS, S.DISC_PER
    FROM STOCK S JOIN STOCK T ON T.PACKET_NO = PACKET_NO
   WHERE S.PACKET_NO <> T.PACKET_NO AND S.STATUS = 1 AND S.SHAPE = T.SHAPE AND S.COLOR = T.COLOR
     AND S.PURITY = T.PURITY AND S.CTS BETWEEN T.CTS * 0.9 AND T.CTS * 1.1
   ORDER BY ABS(S.CTS - T.CTS), S.PACKET_NO
   LIMIT 10;
END//

CREATE PROCEDURE SP_CSV_LOG(IN USER_NAME VARCHAR(200), IN PASSWORD VARCHAR(500))
BEGIN
  INSERT INTO CSV_LOG (USER_NAME, PASSWORD) VALUES (USER_NAME, PASSWORD);
END//

DELIMITER ;

-- Two certificate pages (AdvanceCerti, BasicCerti) read rallerexdbdemo.dbo.STOCK: the demo database shows
-- the same stones.
CREATE DATABASE IF NOT EXISTS rallerexdbdemo;
CREATE VIEW rallerexdbdemo.STOCK AS SELECT * FROM STOCK;
