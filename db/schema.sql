-- The service log's database: ServiceLog and the two procedures that DAL runs.
CREATE DATABASE IF NOT EXISTS claim_digitization;
USE claim_digitization;

CREATE USER IF NOT EXISTS 'claim_digitization'@'localhost' IDENTIFIED BY 'claim_digitization';
CREATE USER IF NOT EXISTS 'claim_digitization'@'127.0.0.1' IDENTIFIED BY 'claim_digitization';
GRANT ALL PRIVILEGES ON claim_digitization.* TO 'claim_digitization'@'localhost';
GRANT ALL PRIVILEGES ON claim_digitization.* TO 'claim_digitization'@'127.0.0.1';

CREATE TABLE IF NOT EXISTS ServiceLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    RequestUri VARCHAR(1000),
    RequestMessage LONGTEXT,
    ResMessage LONGTEXT,
    RequestTime DATETIME DEFAULT CURRENT_TIMESTAMP,
    ResponseTime DATETIME NULL
);

DROP PROCEDURE IF EXISTS sp_TPA_InsertServiceLog;
DROP PROCEDURE IF EXISTS SP_UpdateLogs;

DELIMITER //

CREATE PROCEDURE sp_TPA_InsertServiceLog(IN RequestUri VARCHAR(1000), IN RequestMessage LONGTEXT)
BEGIN
    INSERT INTO ServiceLog (RequestUri, RequestMessage) VALUES (RequestUri, RequestMessage);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_UpdateLogs(IN Id INT, IN ResMessage LONGTEXT)
BEGIN
    UPDATE ServiceLog SET ServiceLog.ResMessage = ResMessage, ServiceLog.ResponseTime = NOW() WHERE ServiceLog.Id = Id;
END //

DELIMITER ;
