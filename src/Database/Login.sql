-- The project's own objects in the ASP.NET membership database (SQL Server).
-- Run after aspnet_regsql has created the membership and profile schema.

CREATE TABLE dbo.aspnet_Country (
    CountryName      nvarchar(128) NOT NULL PRIMARY KEY,
    CountryShortName nchar(2)      NOT NULL
)
GO

INSERT INTO dbo.aspnet_Country (CountryName, CountryShortName) VALUES
    (N'Afghanistan', N'AF'),
    (N'Albania', N'AL'),
    (N'Algeria', N'DZ'),
    (N'Andorra', N'AD'),
    (N'Angola', N'AO'),
    (N'Anguilla', N'AI'),
    (N'Antarctica', N'AQ'),
    (N'Antigua & Barbuda', N'AG'),
    (N'Argentina', N'AR'),
    (N'Armenia', N'AM'),
    (N'Aruba', N'AW'),
    (N'Australia', N'AU'),
    (N'Austria', N'AT'),
    (N'Azerbaijan', N'AZ'),
    (N'Bahamas', N'BS'),
    (N'Bahrain', N'BH'),
    (N'Bangladesh', N'BD'),
    (N'Barbados', N'BB'),
    (N'Belarus', N'BY'),
    (N'Belgium', N'BE'),
    (N'Belize', N'BZ'),
    (N'Benin', N'BJ'),
    (N'Bermuda', N'BM'),
    (N'Bhutan', N'BT'),
    (N'Bolivia', N'BO'),
    (N'Bosnia & Herzegovina', N'BA'),
    (N'Botswana', N'BW'),
    (N'Bouvet Island', N'BV'),
    (N'Brazil', N'BR'),
    (N'Britain (UK)', N'GB'),
    (N'British Indian Ocean Territory', N'IO'),
    (N'Brunei', N'BN'),
    (N'Bulgaria', N'BG'),
    (N'Burkina Faso', N'BF'),
    (N'Burundi', N'BI'),
    (N'Cambodia', N'KH'),
    (N'Cameroon', N'CM'),
    (N'Canada', N'CA'),
    (N'Cape Verde', N'CV'),
    (N'Caribbean NL', N'BQ'),
    (N'Cayman Islands', N'KY'),
    (N'Central African Rep.', N'CF'),
    (N'Chad', N'TD'),
    (N'Chile', N'CL'),
    (N'China', N'CN'),
    (N'Christmas Island', N'CX'),
    (N'Cocos (Keeling) Islands', N'CC'),
    (N'Colombia', N'CO'),
    (N'Comoros', N'KM'),
    (N'Congo (Dem. Rep.)', N'CD'),
    (N'Congo (Rep.)', N'CG'),
    (N'Cook Islands', N'CK'),
    (N'Costa Rica', N'CR'),
    (N'Croatia', N'HR'),
    (N'Cuba', N'CU'),
    (N'Curaçao', N'CW'),
    (N'Cyprus', N'CY'),
    (N'Czech Republic', N'CZ'),
    (N'Côte d''Ivoire', N'CI'),
    (N'Denmark', N'DK'),
    (N'Djibouti', N'DJ'),
    (N'Dominica', N'DM'),
    (N'Dominican Republic', N'DO'),
    (N'East Timor', N'TL'),
    (N'Ecuador', N'EC'),
    (N'Egypt', N'EG'),
    (N'El Salvador', N'SV'),
    (N'Equatorial Guinea', N'GQ'),
    (N'Eritrea', N'ER'),
    (N'Estonia', N'EE'),
    (N'Eswatini (Swaziland)', N'SZ'),
    (N'Ethiopia', N'ET'),
    (N'Falkland Islands', N'FK'),
    (N'Faroe Islands', N'FO'),
    (N'Fiji', N'FJ'),
    (N'Finland', N'FI'),
    (N'France', N'FR'),
    (N'French Guiana', N'GF'),
    (N'French Polynesia', N'PF'),
    (N'French S. Terr.', N'TF'),
    (N'Gabon', N'GA'),
    (N'Gambia', N'GM'),
    (N'Georgia', N'GE'),
    (N'Germany', N'DE'),
    (N'Ghana', N'GH'),
    (N'Gibraltar', N'GI'),
    (N'Greece', N'GR'),
    (N'Greenland', N'GL'),
    (N'Grenada', N'GD'),
    (N'Guadeloupe', N'GP'),
    (N'Guam', N'GU'),
    (N'Guatemala', N'GT'),
    (N'Guernsey', N'GG'),
    (N'Guinea', N'GN'),
    (N'Guinea-Bissau', N'GW'),
    (N'Guyana', N'GY'),
    (N'Haiti', N'HT'),
    (N'Heard Island & McDonald Islands', N'HM'),
    (N'Honduras', N'HN'),
    (N'Hong Kong', N'HK'),
    (N'Hungary', N'HU'),
    (N'Iceland', N'IS'),
    (N'India', N'IN'),
    (N'Indonesia', N'ID'),
    (N'Iran', N'IR'),
    (N'Iraq', N'IQ'),
    (N'Ireland', N'IE'),
    (N'Isle of Man', N'IM'),
    (N'Israel', N'IL'),
    (N'Italy', N'IT'),
    (N'Jamaica', N'JM'),
    (N'Japan', N'JP'),
    (N'Jersey', N'JE'),
    (N'Jordan', N'JO'),
    (N'Kazakhstan', N'KZ'),
    (N'Kenya', N'KE'),
    (N'Kiribati', N'KI'),
    (N'Korea (North)', N'KP'),
    (N'Korea (South)', N'KR'),
    (N'Kuwait', N'KW'),
    (N'Kyrgyzstan', N'KG'),
    (N'Laos', N'LA'),
    (N'Latvia', N'LV'),
    (N'Lebanon', N'LB'),
    (N'Lesotho', N'LS'),
    (N'Liberia', N'LR'),
    (N'Libya', N'LY'),
    (N'Liechtenstein', N'LI'),
    (N'Lithuania', N'LT'),
    (N'Luxembourg', N'LU'),
    (N'Macau', N'MO'),
    (N'Madagascar', N'MG'),
    (N'Malawi', N'MW'),
    (N'Malaysia', N'MY'),
    (N'Maldives', N'MV'),
    (N'Mali', N'ML'),
    (N'Malta', N'MT'),
    (N'Marshall Islands', N'MH'),
    (N'Martinique', N'MQ'),
    (N'Mauritania', N'MR'),
    (N'Mauritius', N'MU'),
    (N'Mayotte', N'YT'),
    (N'Mexico', N'MX'),
    (N'Micronesia', N'FM'),
    (N'Moldova', N'MD'),
    (N'Monaco', N'MC'),
    (N'Mongolia', N'MN'),
    (N'Montenegro', N'ME'),
    (N'Montserrat', N'MS'),
    (N'Morocco', N'MA'),
    (N'Mozambique', N'MZ'),
    (N'Myanmar (Burma)', N'MM'),
    (N'Namibia', N'NA'),
    (N'Nauru', N'NR'),
    (N'Nepal', N'NP'),
    (N'Netherlands', N'NL'),
    (N'New Caledonia', N'NC'),
    (N'New Zealand', N'NZ'),
    (N'Nicaragua', N'NI'),
    (N'Niger', N'NE'),
    (N'Nigeria', N'NG'),
    (N'Niue', N'NU'),
    (N'Norfolk Island', N'NF'),
    (N'North Macedonia', N'MK'),
    (N'Northern Mariana Islands', N'MP'),
    (N'Norway', N'NO'),
    (N'Oman', N'OM'),
    (N'Pakistan', N'PK'),
    (N'Palau', N'PW'),
    (N'Palestine', N'PS'),
    (N'Panama', N'PA'),
    (N'Papua New Guinea', N'PG'),
    (N'Paraguay', N'PY'),
    (N'Peru', N'PE'),
    (N'Philippines', N'PH'),
    (N'Pitcairn', N'PN'),
    (N'Poland', N'PL'),
    (N'Portugal', N'PT'),
    (N'Puerto Rico', N'PR'),
    (N'Qatar', N'QA'),
    (N'Romania', N'RO'),
    (N'Russia', N'RU'),
    (N'Rwanda', N'RW'),
    (N'Réunion', N'RE'),
    (N'Samoa (American)', N'AS'),
    (N'Samoa (western)', N'WS'),
    (N'San Marino', N'SM'),
    (N'Sao Tome & Principe', N'ST'),
    (N'Saudi Arabia', N'SA'),
    (N'Senegal', N'SN'),
    (N'Serbia', N'RS'),
    (N'Seychelles', N'SC'),
    (N'Sierra Leone', N'SL'),
    (N'Singapore', N'SG'),
    (N'Slovakia', N'SK'),
    (N'Slovenia', N'SI'),
    (N'Solomon Islands', N'SB'),
    (N'Somalia', N'SO'),
    (N'South Africa', N'ZA'),
    (N'South Georgia & the South Sandwich Islands', N'GS'),
    (N'South Sudan', N'SS'),
    (N'Spain', N'ES'),
    (N'Sri Lanka', N'LK'),
    (N'St Barthelemy', N'BL'),
    (N'St Helena', N'SH'),
    (N'St Kitts & Nevis', N'KN'),
    (N'St Lucia', N'LC'),
    (N'St Maarten (Dutch)', N'SX'),
    (N'St Martin (French)', N'MF'),
    (N'St Pierre & Miquelon', N'PM'),
    (N'St Vincent', N'VC'),
    (N'Sudan', N'SD'),
    (N'Suriname', N'SR'),
    (N'Svalbard & Jan Mayen', N'SJ'),
    (N'Sweden', N'SE'),
    (N'Switzerland', N'CH'),
    (N'Syria', N'SY'),
    (N'Taiwan', N'TW'),
    (N'Tajikistan', N'TJ'),
    (N'Tanzania', N'TZ'),
    (N'Thailand', N'TH'),
    (N'Togo', N'TG'),
    (N'Tokelau', N'TK'),
    (N'Tonga', N'TO'),
    (N'Trinidad & Tobago', N'TT'),
    (N'Tunisia', N'TN'),
    (N'Turkey', N'TR'),
    (N'Turkmenistan', N'TM'),
    (N'Turks & Caicos Is', N'TC'),
    (N'Tuvalu', N'TV'),
    (N'US minor outlying islands', N'UM'),
    (N'Uganda', N'UG'),
    (N'Ukraine', N'UA'),
    (N'United Arab Emirates', N'AE'),
    (N'United States', N'US'),
    (N'Uruguay', N'UY'),
    (N'Uzbekistan', N'UZ'),
    (N'Vanuatu', N'VU'),
    (N'Vatican City', N'VA'),
    (N'Venezuela', N'VE'),
    (N'Vietnam', N'VN'),
    (N'Virgin Islands (UK)', N'VG'),
    (N'Virgin Islands (US)', N'VI'),
    (N'Wallis & Futuna', N'WF'),
    (N'Western Sahara', N'EH'),
    (N'Yemen', N'YE'),
    (N'Zambia', N'ZM'),
    (N'Zimbabwe', N'ZW'),
    (N'Åland Islands', N'AX')
GO

-- Password reset requests: one row a mailed reset link, active until it is used.
CREATE TABLE dbo.aspnet_ForgotPassword (
    ForgotID    int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserId      uniqueidentifier  NOT NULL REFERENCES dbo.aspnet_Users (UserId),
    GuidNumber  uniqueidentifier  NOT NULL,
    IsActive    bit               NOT NULL DEFAULT 1,
    CreatedDate datetime          NOT NULL DEFAULT GETUTCDATE()
)
GO

CREATE PROCEDURE dbo.aspnet_Country_GetAllCountries
AS
BEGIN
    SET NOCOUNT ON
    SELECT CountryName, CountryShortName FROM dbo.aspnet_Country ORDER BY CountryName
END
GO

CREATE PROCEDURE dbo.aspnet_Membership_CheckUserAvailability
    @ApplicationName nvarchar(256),
    @UserNameToMatch nvarchar(256),
    @Available       bit OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    IF EXISTS (SELECT 1
                 FROM dbo.aspnet_Applications a
                 JOIN dbo.aspnet_Users u ON u.ApplicationId = a.ApplicationId
                 JOIN dbo.aspnet_Membership m ON m.UserId = u.UserId
                WHERE a.LoweredApplicationName = LOWER(@ApplicationName)
                  AND u.LoweredUserName = LOWER(@UserNameToMatch))
        SET @Available = 0
    ELSE
        SET @Available = 1
END
GO

CREATE PROCEDURE dbo.aspnet_Membership_UpdateUserStatus
    @UserId     uniqueidentifier,
    @IsApproved bit
AS
BEGIN
    SET NOCOUNT ON
    UPDATE dbo.aspnet_Membership SET IsApproved = @IsApproved WHERE UserId = @UserId
END
GO

CREATE PROCEDURE dbo.aspnet_Membership_GetAllUsersDetails
    @ApplicationName nvarchar(256)
AS
BEGIN
    SET NOCOUNT ON
    SELECT a.ApplicationId, u.UserId, u.UserName, m.IsApproved
      FROM dbo.aspnet_Applications a
      JOIN dbo.aspnet_Users u ON u.ApplicationId = a.ApplicationId
      JOIN dbo.aspnet_Membership m ON m.UserId = u.UserId
     WHERE a.LoweredApplicationName = LOWER(@ApplicationName)
     ORDER BY u.UserName
END
GO

CREATE PROCEDURE dbo.aspnet_Membership_FindUsersDetailsByName
    @ApplicationName nvarchar(256),
    @UserNameToMatch nvarchar(256)
AS
BEGIN
    SET NOCOUNT ON
    SELECT a.ApplicationId, u.UserId, u.UserName, m.IsApproved
      FROM dbo.aspnet_Applications a
      JOIN dbo.aspnet_Users u ON u.ApplicationId = a.ApplicationId
      JOIN dbo.aspnet_Membership m ON m.UserId = u.UserId
     WHERE a.LoweredApplicationName = LOWER(@ApplicationName)
       AND CHARINDEX(LOWER(@UserNameToMatch), u.LoweredUserName) > 0
     ORDER BY u.UserName
END
GO

-- Records a reset request for a member: @UserId and the new request's @ForgotID,
-- or NULL and -1 when the name is no member's.
CREATE PROCEDURE dbo.aspnet_Users_GetUserID
    @UserName   nvarchar(256),
    @GuidNumber uniqueidentifier,
    @UserId     uniqueidentifier OUTPUT,
    @ForgotID   int OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    SET @UserId = NULL
    SET @ForgotID = -1
    SELECT TOP 1 @UserId = u.UserId
      FROM dbo.aspnet_Users u
      JOIN dbo.aspnet_Membership m ON m.UserId = u.UserId
     WHERE u.LoweredUserName = LOWER(@UserName)
    IF (@UserId IS NOT NULL)
    BEGIN
        INSERT INTO dbo.aspnet_ForgotPassword (UserId, GuidNumber, IsActive, CreatedDate)
        VALUES (@UserId, @GuidNumber, 1, GETUTCDATE())
        SET @ForgotID = SCOPE_IDENTITY()
    END
END
GO

-- The state of the request that matches all four values, and the member's secret question;
-- NULL for both when none matches.
CREATE PROCEDURE dbo.aspnet_Users_GetForgotIDStatus
    @GuidNumber uniqueidentifier,
    @UserId     uniqueidentifier,
    @ForgotID   int,
    @UserName   nvarchar(256),
    @IsActive   bit OUTPUT,
    @Question   nvarchar(256) OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    SET @IsActive = NULL
    SET @Question = NULL
    SELECT @IsActive = f.IsActive, @Question = m.PasswordQuestion
      FROM dbo.aspnet_ForgotPassword f
      JOIN dbo.aspnet_Users u ON u.UserId = f.UserId
      JOIN dbo.aspnet_Membership m ON m.UserId = u.UserId
     WHERE f.ForgotID = @ForgotID AND f.GuidNumber = @GuidNumber
       AND f.UserId = @UserId AND u.LoweredUserName = LOWER(@UserName)
END
GO

-- Spends the matching active request; its row count is the caller's result.
CREATE PROCEDURE dbo.aspnet_Users_GetForgotIDStatusUpdate
    @ForgotID   int,
    @GuidNumber uniqueidentifier,
    @UserId     uniqueidentifier,
    @UserName   nvarchar(256)
AS
BEGIN
    UPDATE f SET IsActive = 0
      FROM dbo.aspnet_ForgotPassword f
      JOIN dbo.aspnet_Users u ON u.UserId = f.UserId
     WHERE f.ForgotID = @ForgotID AND f.GuidNumber = @GuidNumber AND f.UserId = @UserId
       AND u.LoweredUserName = LOWER(@UserName) AND f.IsActive = 1
END
GO
