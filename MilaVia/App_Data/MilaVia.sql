-- The tables that the site's SQL and the membership, role and profile stand-ins read, with the seed rows.
-- Loaded into the database `dbo` of the MariaDB stand-in (MSSQL mode) by scripts/start.sh.
CREATE TABLE aspnet_Roles (
  RoleId CHAR(36) NOT NULL PRIMARY KEY,
  RoleName NVARCHAR(256) NOT NULL UNIQUE
);
CREATE TABLE aspnet_Users (
  UserId CHAR(36) NOT NULL PRIMARY KEY,
  UserName NVARCHAR(256) NOT NULL UNIQUE,
  Email NVARCHAR(256),
  Password NVARCHAR(512) NOT NULL,
  PasswordQuestion NVARCHAR(256),
  PasswordAnswer NVARCHAR(256),
  IsApproved BOOLEAN NOT NULL,
  IsLockedOut BOOLEAN NOT NULL,
  CreateDate DATETIME NOT NULL,
  LastLoginDate DATETIME,
  LastPasswordChangedDate DATETIME
);
CREATE TABLE aspnet_UsersInRoles (
  UserId CHAR(36) NOT NULL,
  RoleId CHAR(36) NOT NULL,
  PRIMARY KEY (UserId, RoleId)
);
CREATE TABLE aspnet_Profile (
  UserName NVARCHAR(256) NOT NULL,
  PropertyName NVARCHAR(256) NOT NULL,
  PropertyValue NVARCHAR(4000),
  PRIMARY KEY (UserName, PropertyName)
);
CREATE TABLE SY_Function (
  funID INT NOT NULL PRIMARY KEY,
  funName NVARCHAR(100) NOT NULL,
  parentID INT NOT NULL,
  sequence INT NOT NULL
);
CREATE TABLE SY_FunctionInRole (
  RoleID CHAR(36) NOT NULL,
  funID INT NOT NULL,
  PRIMARY KEY (RoleID, funID)
);
CREATE TABLE SY_FunctionInUser (
  UserID CHAR(36) NOT NULL,
  funID INT NOT NULL,
  IsOwn BOOLEAN NOT NULL,
  PRIMARY KEY (UserID, funID)
);
CREATE TABLE Users (
  UserName VARCHAR(50) NOT NULL PRIMARY KEY,
  RealName VARCHAR(50),
  Sex VARCHAR(10),
  Unit VARCHAR(500),
  Duty VARCHAR(100),
  Phone VARCHAR(50),
  Email VARCHAR(500),
  City VARCHAR(50) NOT NULL
);

INSERT INTO aspnet_Roles (RoleId, RoleName) VALUES
  ('6d1f0c2e-0a4b-4c1e-9a51-000000000001', '管理员'),
  ('6d1f0c2e-0a4b-4c1e-9a51-000000000002', 'vip用户'),
  ('6d1f0c2e-0a4b-4c1e-9a51-000000000003', '普通用户');

INSERT INTO SY_Function (funID, funName, parentID, sequence) VALUES
  (1, '系统管理', 0, 1),
  (2, '用户管理', 1, 1),
  (3, '角色管理', 1, 2),
  (4, '网站配置', 1, 3),
  (5, '信息发布', 0, 2),
  (6, '新闻管理', 5, 1),
  (7, '公告管理', 5, 2);

INSERT INTO SY_FunctionInRole (RoleID, funID) VALUES
  ('6d1f0c2e-0a4b-4c1e-9a51-000000000001', 1),
  ('6d1f0c2e-0a4b-4c1e-9a51-000000000001', 2),
  ('6d1f0c2e-0a4b-4c1e-9a51-000000000001', 3),
  ('6d1f0c2e-0a4b-4c1e-9a51-000000000002', 5),
  ('6d1f0c2e-0a4b-4c1e-9a51-000000000002', 6);

-- admin / admin123, its password DES-encrypted as User.Add stores it.
INSERT INTO aspnet_Users (UserId, UserName, Email, Password, PasswordQuestion, PasswordAnswer, IsApproved, IsLockedOut, CreateDate, LastPasswordChangedDate) VALUES
  ('b0a1c2d3-0000-4000-8000-000000000001', 'admin', 'admin@localhost', '8EDE34A7CB0F976436E97A4C46709D3D', '天空是什么颜色？', '蓝色', 1, 0, NOW(), NOW());
INSERT INTO aspnet_UsersInRoles (UserId, RoleId) VALUES
  ('b0a1c2d3-0000-4000-8000-000000000001', '6d1f0c2e-0a4b-4c1e-9a51-000000000001');
INSERT INTO aspnet_Profile (UserName, PropertyName, PropertyValue) VALUES
  ('admin', 'Tele', ''), ('admin', 'Mobile', ''), ('admin', 'Corporation', ''), ('admin', 'RealityName', '管理员'),
  ('admin', 'IsAudited', 'True'), ('admin', 'IsStoped', 'False'), ('admin', 'Address', ''), ('admin', 'PostCode', '');
