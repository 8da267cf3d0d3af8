-- Schema of the crcsDB database that util.SqlCommand reads and writes. Identifiers stay
-- unquoted, so the program's SQL finds them whatever case it writes them in.
CREATE TABLE login (
    ID text
);
INSERT INTO login (ID) VALUES ('');

CREATE TABLE patientInfo (
    Fullname text,
    Code text,
    Hospital text,
    Create_dt text,
    Reg_num text,
    Gender text,
    Age text,
    Visit_time text,
    Zipcode text,
    Address text,
    korean text,
    tel_num1 text,
    tel_num2 text,
    tel_num3 text,
    tel_num4 text,
    tel_num1n text,
    tel_num2n text,
    tel_num3n text,
    tel_num4n text,
    reg_num_yn text,
    backupdate timestamp
);
