/*
 * Holds the data access for an admission-application site. Each public method runs parameterized
 * SQL against the "LocalSqlServer" connection string and returns a DataSet with one table per
 * SELECT; the payment update instead returns whether a row changed. ParentTbl holds parent logins,
 * keyed by email: ParentLogin creates or updates them and LoginValidate checks them. XITbl holds
 * applications, at most one per ParentFk: XIRegistration inserts them, UpdatePaymentTransactionID
 * flags them as submitted, and the remaining methods list, read or delete them. Every method
 * except the payment update goes through Fill, which opens a new connection for each call.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace XIBIZ
{
    public static class XIStudentDetail
    {
        /// <summary>
        /// Column names in the same order as the values array in XIRegistration. Entry i is paired
        /// with value i by position only, and each name also becomes the parameter "@" + name. Both
        /// lists have 87 entries and must keep the same length and order. Argument names need not
        /// match: the AnnualIncome argument fills SchoolAlumni.
        /// </summary>
        private static readonly string[] XIRegistrationColumns =
        {
            "ParentFk", "Applicationfor", "Name", "Stream", "Subjects", "Dob", "Dobwords", "Nationality", "AadharNo", "Religion",
            "Gender", "Language", "Category", "BloodGroup", "Transportation", "BusStop", "UrbnRural", "SAILEmployee", "PermanentAddress", "Mobile",
            "EmailID", "PresentAddress", "SingleParent", "FatherName", "MotherName", "FatEducation", "MatEducation", "FatOccupation", "MatOccupation", "FatOrganisationName",
            "MatOrganisationName", "FatDesignation", "MatDesignation", "FatAddress", "MatAddress", "FatOfficePh", "MatOfficePh", "FatherAadharNo", "MotherAadharNo", "FatherEmailID",
            "MotherEmailID", "SchoolAlumni", "RawFileName", "LastAttendedSchoolDetail", "NameOfBoard", "AffilationNo", "BoardRollNo", "Sibling", "AdmissionNo", "SiblingName",
            "ClassFk", "SectionFk", "TenthPassYear", "Alumni", "AlumniName", "AlumniPhone", "YearOfPassing", "AlumniRelationship", "PMGrade", "EngMarks",
            "SciMarks", "MathsMarks", "HindiMarks", "SstMarks", "MarkPercentage", "MaxMarks", "MarksObtained", "GradePercentage", "Medium", "PicOne",
            "PicTwo", "PicThree", "PicFour", "Marksheet", "Doc1st", "Doc2nd", "Doc3rd", "Doc4th", "Doc5th", "Doc6th",
            "Doc7th", "Doc8th", "Doc9th", "Doc10th", "IsSaved", "IsSubmit", "CreateDate"
        };

        /// <summary>
        /// Upserts by email in one batch. An existing row gets the new mobile and password; the
        /// INSERT runs only when no row has that email. Repeated calls with the same email
        /// therefore overwrite rather than add rows. Only the final SELECT produces a result set,
        /// so Tables[0] holds the parent row.
        /// </summary>
        public static DataSet ParentLogin(string EmailID, string MobileNo, string Password)
        {
            return Fill("UPDATE ParentTbl SET MobileNo=@MobileNo, Password=@Password WHERE EmailID=@EmailID; "
                + "INSERT INTO ParentTbl (EmailID, MobileNo, Password) SELECT @EmailID, @MobileNo, @Password WHERE NOT EXISTS (SELECT 1 FROM ParentTbl WHERE EmailID=@EmailID); "
                + "SELECT * FROM ParentTbl WHERE EmailID=@EmailID",
                "@EmailID", EmailID, "@MobileNo", MobileNo, "@Password", Password);
        }

        public static DataSet LoginValidate(string EmailID, string Password)
        {
            DataSet ds = Fill("SELECT ID, EmailID, 'Success' AS msg FROM ParentTbl WHERE EmailID=@EmailID AND Password=@Password",
                "@EmailID", EmailID, "@Password", Password);
            // An unknown email or wrong password gives no rows, so a failure row is added. Callers
            // always see at least one row and read the outcome from msg ("Success" or "Error").
            if (ds.Tables[0].Rows.Count == 0)
            {
                // The three values follow the SELECT's column order (ID, EmailID, msg), so a
                // failure reads as ID 0 with msg "Error".
                ds.Tables[0].Rows.Add(0, EmailID, "Error");
            }
            return ds;
        }

        public static DataSet GetSubjects(int StreamId)
        {
            // Two result sets: Tables[0] holds the compulsory subjects (is_optional=0) and
            // Tables[1] the optional ones, each ordered by id.
            return Fill("SELECT id, subject_name FROM Subjects WHERE stream_id=@StreamId AND is_optional=0 ORDER BY id; "
                + "SELECT id, subject_name FROM Subjects WHERE stream_id=@StreamId AND is_optional=1 ORDER BY id",
                "@StreamId", StreamId);
        }

        public static DataSet XIRegistration(int ParentFk, string ApplicationFor, string Name, string Stream, string Elective_subject, DateTime DateOfBirth, string DateOfBirthWords, string Nationality, string AadharNo, string Religion,
            string Gender, string Language, string Category, string BloodGroup, string IsSchooltransportused, string BusStoppoint, string URBAN, string IsAnyemployesofSAIL, string PermanentAddress, string MobileNo,
            string EmailId, string CorrespondingAddress, string IsSingleparent, string FatherName, string MotherName, string FatherEducationQualification, string MotherEducationQualifiation, string FatherOccupation, string MotherOccupation, string FatherOrganisation,
            string MotherOrganisation, string FatherDesignation, string MotherDesignation, string FatherOfficeAddress, string MotherOfficeAddress, string FatherOfficePhone, string MotherOfficePhone, string FatherAadhaarNo, string MotherAadhaarNo, string FatherEmail,
            string MotherEmail, string AnnualIncome, string RawFileName, string LastSchoolAddress, string BoardName, string AffiliationNumber, string BoardRollNumber, bool IsSiblingstudyingwith, string AdmissionNumber, string SiblingName,
            string Present_Class, string Section, string PassingYear, string AnyoneofSGPLAlumni, string Alumininame, string AlumniphoneNumber, string AlumniyearOfPass, string AlumniRelationship, string PreGrade, decimal? TotalEnglishObtained,
            decimal? TotalScienceObtained, decimal? TotalMathObtained, decimal? TotalHindiObtained, decimal? SSTObtained, decimal? TotalObtained, string MaxMarks, string MarksObtained, string GradePercentage, string ExamMedium, string AdmsnFatherDocument,
            string AdmsnMotherDocument, string AdmsnGuardianDocument, string AdmsnApplicantDocument, string Marksheet, string fu1stDoc, string fu2ndDoc, string fu3rdDoc, string fu4thDoc, string fu5thDoc, string fu6thDoc,
            string fu7thDoc, string fu8thDoc, string fu9thDoc, string fu10thDoc, bool IsSaved, bool IsSubmit)
        {
            // Allows one application per parent. If any XITbl row already has this ParentFk,
            // nothing is inserted or updated. A message row is returned instead, with ApplicantID
            // 0.
            if (Fill("SELECT ApplicantID FROM XITbl WHERE ParentFk=@ParentFk", "@ParentFk", ParentFk).Tables[0].Rows.Count > 0)
            {
                // A SELECT of constants gives a table shaped like the success result (ApplicantID,
                // msg), so callers read both outcomes the same way.
                return Fill("SELECT 0 AS ApplicantID, 'An application has already been saved from this login.' AS msg");
            }
            object[] values =
            {
                ParentFk, ApplicationFor, Name, Stream, Elective_subject, DateOfBirth, DateOfBirthWords, Nationality, AadharNo, Religion,
                Gender, Language, Category, BloodGroup, IsSchooltransportused, BusStoppoint, URBAN, IsAnyemployesofSAIL, PermanentAddress, MobileNo,
                EmailId, CorrespondingAddress, IsSingleparent, FatherName, MotherName, FatherEducationQualification, MotherEducationQualifiation, FatherOccupation, MotherOccupation, FatherOrganisation,
                MotherOrganisation, FatherDesignation, MotherDesignation, FatherOfficeAddress, MotherOfficeAddress, FatherOfficePhone, MotherOfficePhone, FatherAadhaarNo, MotherAadhaarNo, FatherEmail,
                MotherEmail, AnnualIncome, RawFileName, LastSchoolAddress, BoardName, AffiliationNumber, BoardRollNumber, IsSiblingstudyingwith, AdmissionNumber, SiblingName,
                Present_Class, Section, PassingYear, AnyoneofSGPLAlumni, Alumininame, AlumniphoneNumber, AlumniyearOfPass, AlumniRelationship, PreGrade, TotalEnglishObtained,
                TotalScienceObtained, TotalMathObtained, TotalHindiObtained, SSTObtained, TotalObtained, MaxMarks, MarksObtained, GradePercentage, ExamMedium, AdmsnFatherDocument,
                AdmsnMotherDocument, AdmsnGuardianDocument, AdmsnApplicantDocument, Marksheet, fu1stDoc, fu2ndDoc, fu3rdDoc, fu4thDoc, fu5thDoc, fu6thDoc,
                fu7thDoc, fu8thDoc, fu9thDoc, fu10thDoc, IsSaved, IsSubmit, DateTime.Now
            };
            // Interleaves names and values for Fill: i=0 gives "@ParentFk", ParentFk and i=86
            // gives "@CreateDate", DateTime.Now, for 174 entries in all.
            object[] parameters = new object[values.Length * 2];
            for (int i = 0; i < values.Length; i++)
            {
                parameters[i * 2] = "@" + XIRegistrationColumns[i];
                parameters[i * 2 + 1] = values[i];
            }
            // The "@" before the second join puts "@" in front of every name, giving VALUES
            // (@ParentFk, @Applicationfor, ...). The trailing SELECT finds the generated
            // ApplicantID by ParentFk, which relies on the one-application-per-parent check above.
            // Null arguments such as empty marks are stored as NULL by Fill.
            return Fill("INSERT INTO XITbl (" + string.Join(", ", XIRegistrationColumns) + ") VALUES (@" + string.Join(", @", XIRegistrationColumns) + "); "
                + "SELECT ApplicantID, 'Saved' AS msg FROM XITbl WHERE ParentFk=@ParentFk", parameters);
        }

        public static DataSet GetXIRegistration(int ApplicantID)
        {
            // Returns every column of one application; an unknown id gives an empty table.
            return Fill("SELECT * FROM XITbl WHERE ApplicantID=@ApplicantID", "@ApplicantID", ApplicantID);
        }

        public static bool UpdatePaymentTransactionID(string ApplicationID, string OrderID, string TrackingID)
        {
            // Bypasses Fill because the caller needs the affected-row count, which Fill does not
            // expose.
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand("UPDATE XITbl SET IsSubmit=1, TransactionID=@TransactionID WHERE ApplicantID=@ApplicantID", con))
            {
                // The OrderID argument is what ends up in the TransactionID column.
                cmd.Parameters.AddWithValue("@TransactionID", OrderID);
                // A null ApplicationID converts to 0 and matches nothing; non-numeric text throws
                // FormatException before the connection opens.
                cmd.Parameters.AddWithValue("@ApplicantID", Convert.ToInt32(ApplicationID));
                con.Open();
                // True when at least one row was updated, false for an unknown ApplicantID.
                // Setting IsSubmit=1 is what makes GetAll report the row as "Paid".
                return cmd.ExecuteNonQuery() > 0;
            }
        }

        public static DataSet GetAll()
        {
            // PaymentStatus comes from IsSubmit alone: 1 gives "Paid", while 0 or NULL falls to
            // ELSE and gives "Not Paid".
            return Fill("SELECT ApplicantID, Name, FatherName, Stream, Mobile, EmailID, CASE WHEN IsSubmit=1 THEN 'Paid' ELSE 'Not Paid' END AS PaymentStatus FROM XITbl ORDER BY ApplicantID");
        }

        public static DataSet DeleteApplicant(int ApplicantID)
        {
            // The SELECT runs before the DELETE, so the returned table holds the ID only if the
            // row existed. An empty table means nothing was deleted.
            return Fill("SELECT ApplicantID FROM XITbl WHERE ApplicantID=@ApplicantID; DELETE FROM XITbl WHERE ApplicantID=@ApplicantID",
                "@ApplicantID", ApplicantID);
        }

        private static string ConnectionString
        {
            // Read on every call. A missing "LocalSqlServer" entry makes the indexer return null,
            // and the property then throws NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings["LocalSqlServer"].ConnectionString; }
        }

        /// <summary>
        /// nameValuePairs alternates a string parameter name and its value. An odd count throws
        /// IndexOutOfRangeException at i + 1, and a non-string name fails the cast.
        /// </summary>
        private static DataSet Fill(string sql, params object[] nameValuePairs)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                for (int i = 0; i < nameValuePairs.Length; i += 2)
                {
                    // Null is swapped for DBNull.Value because SqlClient treats a parameter whose
                    // value is null as not supplied and fails the command. AddWithValue infers the
                    // SQL type from each value's CLR type.
                    cmd.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1] ?? DBNull.Value);
                }
                DataSet ds = new DataSet();
                // SqlDataAdapter.Fill opens and closes the connection itself and adds one table
                // per result set (Table, Table1, ...).
                new SqlDataAdapter(cmd).Fill(ds);
                return ds;
            }
        }
    }
}
