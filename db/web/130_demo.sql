-- The demo pages' procedures: the promotional mail of the day's stones (/MailNotificationDemo.aspx).

DELIMITER //
-- The stones of the day for a salesperson's promotional mail: available stones (STATUS 1) that arrived today,
-- largest first; none when USER_ID is not an active user (the page passes the session's USER_ID, '' when none).
CREATE PROCEDURE USP_GET_STONES_FOR_PRAMOTION_FOR_SENDMAIL(IN USER_ID VARCHAR(20))
BEGIN
  SELECT S.PACKET_NO, S.REPORT_NO, S.CTS, S.COLOR, S.PURITY, S.CUT, S.POLISH, S.SYMM, S.FLS, S.DISC_PER
    FROM STOCK S
   WHERE S.STATUS = 1 AND S.NEW_ARRIVAL_DATE >= CURDATE() AND S.NEW_ARRIVAL_DATE < CURDATE() + INTERVAL 1 DAY
     AND EXISTS (SELECT 1 FROM USER_MAS U WHERE U.USER_ID = USER_ID AND U.STATUS = 1)
   ORDER BY S.CTS DESC, S.PACKET_NO;
END//
DELIMITER ;
