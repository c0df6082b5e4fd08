-- Stand-in CMS's own tables (stubs/Cuyahoga): the site's users and the section settings.
CREATE TABLE cuyahoga_user (
    userid serial PRIMARY KEY,
    username varchar(50) NOT NULL UNIQUE
);

CREATE TABLE cuyahoga_sectionsetting (
    sectionid integer NOT NULL,
    name varchar(100) NOT NULL,
    value varchar(255),
    PRIMARY KEY (sectionid, name)
);
