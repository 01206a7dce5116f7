-- The site's database: the parents' logins, the administrators, the subjects of each stream and the applications.
CREATE TABLE ParentTbl (
    ID INT IDENTITY(1,1) PRIMARY KEY,
    EmailID NVARCHAR(100) NOT NULL,
    MobileNo NVARCHAR(20),
    Password NVARCHAR(50)
);

CREATE TABLE MIRMUserSection (
    USERID NVARCHAR(50) NOT NULL,
    PASSWORD NVARCHAR(50) NOT NULL,
    USERTYPE INT NOT NULL
);

CREATE TABLE Subjects (
    id INT IDENTITY(1,1) PRIMARY KEY,
    stream_id INT NOT NULL,
    subject_name NVARCHAR(100) NOT NULL,
    is_optional BIT NOT NULL DEFAULT 0
);

INSERT INTO Subjects (stream_id, subject_name, is_optional) VALUES
(1, 'English', 0), (1, 'Physics', 0), (1, 'Chemistry', 0), (1, 'Mathematics', 0),
(1, 'Computer Science', 1), (1, 'Physical Education', 1), (1, 'Biology', 1),
(2, 'English', 0), (2, 'Physics', 0), (2, 'Chemistry', 0), (2, 'Biology', 0),
(2, 'Mathematics', 1), (2, 'Computer Science', 1), (2, 'Physical Education', 1),
(3, 'English', 0), (3, 'Accountancy', 0), (3, 'Business Studies', 0), (3, 'Economics', 0),
(3, 'Mathematics', 1), (3, 'Informatics Practices', 1), (3, 'Physical Education', 1),
(4, 'English', 0), (4, 'History', 0), (4, 'Political Science', 0), (4, 'Geography', 0),
(4, 'Economics', 1), (4, 'Psychology', 1), (4, 'Physical Education', 1);

CREATE TABLE XITbl (
    ApplicantID INT IDENTITY(1,1) PRIMARY KEY,
    ParentFk INT NOT NULL,
    Applicationfor NVARCHAR(10), Name NVARCHAR(200), Stream NVARCHAR(50), Subjects NVARCHAR(500),
    Dob DATETIME, Dobwords NVARCHAR(200), Nationality NVARCHAR(50), AadharNo NVARCHAR(20), Religion NVARCHAR(50),
    Gender NVARCHAR(10), Language NVARCHAR(50), Category NVARCHAR(20), BloodGroup NVARCHAR(10), SAILEmployee NVARCHAR(50),
    UrbnRural NVARCHAR(20), Transportation NVARCHAR(10), BusStop NVARCHAR(200), PermanentAddress NVARCHAR(500), Mobile NVARCHAR(20),
    EmailID NVARCHAR(100), PresentAddress NVARCHAR(500), SingleParent NVARCHAR(20), FatherName NVARCHAR(200), MotherName NVARCHAR(200),
    FatEducation NVARCHAR(100), MatEducation NVARCHAR(100), FatOccupation NVARCHAR(100), MatOccupation NVARCHAR(100),
    FatOrganisationName NVARCHAR(200), MatOrganisationName NVARCHAR(200), FatDesignation NVARCHAR(100), MatDesignation NVARCHAR(100),
    FatAddress NVARCHAR(500), MatAddress NVARCHAR(500), FatOfficePh NVARCHAR(20), MatOfficePh NVARCHAR(20),
    FatherAadharNo NVARCHAR(20), MotherAadharNo NVARCHAR(20), FatherEmailID NVARCHAR(100), MotherEmailID NVARCHAR(100),
    SchoolAlumni NVARCHAR(100), YearOfPassing NVARCHAR(10), LastAttendedSchoolDetail NVARCHAR(500), NameOfBoard NVARCHAR(100),
    AffilationNo NVARCHAR(50), BoardRollNo NVARCHAR(50), PMGrade NVARCHAR(20), Sibling BIT NOT NULL DEFAULT 0,
    AdmissionNo NVARCHAR(50), SiblingName NVARCHAR(200), ClassFk NVARCHAR(20), SectionFk NVARCHAR(20), TenthPassYear NVARCHAR(10),
    Type NVARCHAR(20), EngMarks DECIMAL(18,2), SciMarks DECIMAL(18,2), MathsMarks DECIMAL(18,2), HindiMarks DECIMAL(18,2),
    SstMarks DECIMAL(18,2), MarkPercentage DECIMAL(18,2), Medium NVARCHAR(50),
    RawFileName NVARCHAR(200), Alumni NVARCHAR(10), AlumniName NVARCHAR(200), AlumniPhone NVARCHAR(20), AlumniRelationship NVARCHAR(100),
    MaxMarks NVARCHAR(20), MarksObtained NVARCHAR(20), GradePercentage NVARCHAR(20),
    PicOne NVARCHAR(300), PicTwo NVARCHAR(300), PicThree NVARCHAR(300), PicFour NVARCHAR(300), Marksheet NVARCHAR(300),
    Doc1st NVARCHAR(300), Doc2nd NVARCHAR(300), Doc3rd NVARCHAR(300), Doc4th NVARCHAR(300), Doc5th NVARCHAR(300),
    Doc6th NVARCHAR(300), Doc7th NVARCHAR(300), Doc8th NVARCHAR(300), Doc9th NVARCHAR(300), Doc10th NVARCHAR(300),
    IsSaved BIT NOT NULL DEFAULT 0, IsSubmit BIT NOT NULL DEFAULT 0, TransactionID NVARCHAR(100),
    CreateDate DATETIME NOT NULL
);
