/*
 * Database and sizing helpers. DBConnectionUtilities opens one connection when it is constructed
 * and returns that same object from each GetOpenedConnection call. Callers build it, run their
 * commands, then close the connection through that call. Each UtilitiesFor class maps a pair of
 * counts to a point value through a three-by-three table of ranges. SQLUtilities wraps text in a
 * delimiter constant.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using Constants;

namespace Utilities {
    public class DBConnectionUtilities {
        OleDbConnection myConnection = null;
        /// <summary>
        /// Because the connection opens in the constructor, an open failure throws from new.
        /// Callers that want to catch it must construct the object inside their try block.
        /// </summary>
        public DBConnectionUtilities(string myConnString) {
            myConnection = new OleDbConnection(myConnString);
            myConnection.Open();
        }

        /// <summary>
        /// Closes the connection if the caller did not, and swallows InvalidOperationException from
        /// Close so the finalizer does not throw it.
        /// </summary>
        ~DBConnectionUtilities() {
            try {
                myConnection.Close();
            } catch (System.InvalidOperationException) {
            }
        }

        /// <summary>
        /// Returns the same connection on every call, already open unless a caller has closed it.
        /// Closing it ends this object's only connection.
        /// </summary>
        public OleDbConnection GetOpenedConnection() {
            return myConnection;
        }
    }

    public class UtilitiesForEIs {
        public UtilitiesForEIs() {
        }

        /// <summary>
        /// Rows are DET ranges 1-4, 5-15 and over 15; columns are FTR counts under 2, exactly 2 and
        /// over 2. The inner branches cover every int, so 0 is returned only when noOfDETs is below
        /// 1. Example: 10 DETs and 2 FTRs fall in row 5-15, column 2, giving 4.
        /// </summary>
        public static int GetNumberOfFPs(int noOfDETs, int noOfFTRs) {
            if (noOfDETs >= 1 && noOfDETs <= 4) {
                if (noOfFTRs < 2) {
                    return 3;
                } else if (noOfFTRs == 2) {
                    return 3;
                } else if (noOfFTRs > 2) {
                    return 4;
                }
            }

            if (noOfDETs >= 5 && noOfDETs <= 15) {
                if (noOfFTRs < 2) {
                    return 3;
                } else if (noOfFTRs == 2) {
                    return 4;
                } else if (noOfFTRs > 2) {
                    return 6;
                }
            }
            if (noOfDETs > 15) {
                if (noOfFTRs < 2) {
                    return 4;
                } else if (noOfFTRs == 2) {
                    return 6;
                } else if (noOfFTRs > 2) {
                    return 6;
                }
            }
            return 0;
        }

    }

    public class UtilitiesForEQs {
        public UtilitiesForEQs() {
        }

        /// <summary>
        /// Same layout, with DET rows 1-5, 6-19 and over 19, and FTR columns under 2, 2 or 3, and
        /// over 3. Example: 20 DETs and 3 FTRs give 6, and 0 DETs give 0.
        /// </summary>
        public static int GetNumberOfFPs(int noOfDETs, int noOfFTRs) {
            if (noOfDETs >= 1 && noOfDETs <= 5) {
                if (noOfFTRs < 2) {
                    return 3;
                } else if (noOfFTRs == 2 || noOfFTRs == 3) {
                    return 3;
                } else if (noOfFTRs > 3) {
                    return 4;
                }
            }
            if (noOfDETs >= 6 && noOfDETs <= 19) {
                if (noOfFTRs < 2) {
                    return 3;
                } else if (noOfFTRs == 2 || noOfFTRs == 3) {
                    return 4;
                } else if (noOfFTRs > 3) {
                    return 6;
                }
            }
            if (noOfDETs > 19) {
                if (noOfFTRs < 2) {
                    return 4;
                } else if (noOfFTRs == 2 || noOfFTRs == 3) {
                    return 6;
                } else if (noOfFTRs > 3) {
                    return 6;
                }
            }
            return 0;
        }
    }

    public class UtilitiesForEOs {
        public UtilitiesForEOs() {
        }

        /// <summary>
        /// Same ranges as the EQ table but with higher values, up to a maximum of 7. Example: 6
        /// DETs and 4 FTRs fall in row 6-19, column over 3, giving 7.
        /// </summary>
        public static int GetNumberOfFPs(int noOfDETs, int noOfFTRs) {
            if (noOfDETs >= 1 && noOfDETs <= 5) {
                if (noOfFTRs < 2) {
                    return 4;
                } else if (noOfFTRs == 2 || noOfFTRs == 3) {
                    return 4;
                } else if (noOfFTRs > 3) {
                    return 5;
                }
            }
            if (noOfDETs >= 6 && noOfDETs <= 19) {
                if (noOfFTRs < 2) {
                    return 4;
                } else if (noOfFTRs == 2 || noOfFTRs == 3) {
                    return 5;
                } else if (noOfFTRs > 3) {
                    return 7;
                }
            }
            if (noOfDETs > 19) {
                if (noOfFTRs < 2) {
                    return 5;
                } else if (noOfFTRs == 2 || noOfFTRs == 3) {
                    return 7;
                } else if (noOfFTRs > 3) {
                    return 7;
                }
            }
            return 0;
        }
    }

    public class UtilitiesForILFs {
        public UtilitiesForILFs() {
        }

        /// <summary>
        /// DET rows are 1-19, 20-50 and over 50; RET columns are under 2, 2 to 5, and over 5.
        /// Example: 30 DETs and 6 RETs give 15, and noOfDETs below 1 gives 0.
        /// </summary>
        public static int GetNumberOfFPs(int noOfDETs, int noOfRETs) {
            if (noOfDETs >= 1 && noOfDETs <= 19) {
                if (noOfRETs < 2) {
                    return 7;
                } else if (noOfRETs >= 2 && noOfRETs <= 5) {
                    return 7;
                } else if (noOfRETs > 5) {
                    return 10;
                }
            }
            if (noOfDETs >= 20 && noOfDETs <= 50) {
                if (noOfRETs < 2) {
                    return 7;
                } else if (noOfRETs >= 2 && noOfRETs <= 5) {
                    return 10;
                } else if (noOfRETs > 5) {
                    return 15;
                }
            }
            if (noOfDETs > 50) {
                if (noOfRETs < 2) {
                    return 10;
                } else if (noOfRETs >= 2 && noOfRETs <= 5) {
                    return 15;
                } else if (noOfRETs > 5) {
                    return 15;
                }
            }
            return 0;
        }
    }

    public class UtilitiesForEIFs {
        public UtilitiesForEIFs() {
        }
        /// <summary>
        /// Same ranges as the ILF table but with smaller values. Example: 51 DETs and 1 RET fall in
        /// row over 50, column under 2, giving 7.
        /// </summary>
        public static int GetNumberOfFPs(int noOfDETs, int noOfRETs) {
            if (noOfDETs >= 1 && noOfDETs <= 19) {
                if (noOfRETs < 2) {
                    return 5;
                } else if (noOfRETs >= 2 && noOfRETs <= 5) {
                    return 5;
                } else if (noOfRETs > 5) {
                    return 7;
                }
            }
            if (noOfDETs >= 20 && noOfDETs <= 50) {
                if (noOfRETs < 2) {
                    return 5;
                } else if (noOfRETs >= 2 && noOfRETs <= 5) {
                    return 7;
                } else if (noOfRETs > 5) {
                    return 10;
                }
            }
            if (noOfDETs > 50) {
                if (noOfRETs < 2) {
                    return 7;
                } else if (noOfRETs >= 2 && noOfRETs <= 5) {
                    return 10;
                } else if (noOfRETs > 5) {
                    return 10;
                }
            }
            return 0;
        }
    }

    public class SQLUtilities {
        /// <summary>
        /// Puts the delimiter constant on both sides of the text and leaves the text between them
        /// unchanged. For example, "abc" becomes delimiter + "abc" + delimiter.
        /// </summary>
        public static string ColumnValueFormat(string columnValue) {
            return Constants.StringConstants.charFieldLimiter + columnValue + Constants.StringConstants.charFieldLimiter;
        }

        public SQLUtilities() {
        }
    }
}
